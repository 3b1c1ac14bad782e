/*
 * Builds a tree of template components from a parsed XML tag tree, attaching one MonoBehaviour per
 * tag whose type is found by name, and gives each node lookup, timing and lifecycle helpers.
 * BuildChildren creates or binds GameObjects depth-first. SetupChildren and StartChildren then
 * walk the same Children lists. In those passes each template reads its tag's attributes in
 * OnSetup and links to other templates in OnStart. Templates find one another by name or type in
 * three ways: down the tree, outward through Parent, or from a shared TemplateRoot instance. The
 * subclasses turn tag attributes into settings for analytics, an in-app store, push notifications,
 * rating prompts, Android sharing and social posting.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using Tag = UTXmlParser.Tag;
using Attribute = UTXmlParser.Attribute;

public abstract class TemplateBase : MonoBehaviour
{
    /// <summary>
    /// The parsed tag this template was built from; BuildChildren assigns it, and SetupChildren
    /// skips OnSetup while it is still null.
    /// </summary>
    public Tag Tag { get; set; }
    /// <summary>
    /// Recomputed on every read by walking Parent links to the top, so it costs one step per level
    /// and always reflects the current parent chain.
    /// </summary>
    public TemplateBase Root
    {
        get
        {
            return FindRoot();
        }
    }
    /// <summary>
    /// Set by AddTemplate; it is null only at the top of the tree, which is where FindRoot and the
    /// private ResolveTemplate overloads stop climbing.
    /// </summary>
    public TemplateBase Parent { get; set; }
    public TemplateBase Context { get; set; }    
    /// <summary>
    /// Returns the live list itself, so adding to it directly skips AddTemplate and leaves the
    /// child's Parent unset.
    /// </summary>
    public List<TemplateBase> Children
    {
        get
        {
            return mChildren;
        }
    }

    /// <summary>
    /// Called on a template once its whole subtree has been built, so an override can already see
    /// its own children but not siblings that come later in the tag.
    /// </summary>
    public virtual void OnBuild()
    {
    }

    /// <summary>
    /// Receives the template's own Tag during SetupChildren, after the entire tree exists; a parent
    /// receives it before its children.
    /// </summary>
    public virtual void OnSetup(Tag tag)
    {
    }

    public virtual void OnStart()
    {
    }

    /// <summary>
    /// Runs from InvokedShownAfter once the delay passed to ShownAfter has elapsed.
    /// </summary>
    public virtual void OnShown()
    {
    }

    /// <summary>
    /// Picks one of four cases for each child tag. With name and bind, it clones the bound node.
    /// With bind alone, it attaches the template to the bound node itself. With name alone, it
    /// creates an empty GameObject under this one. With neither, it attaches the template to this
    /// template's own GameObject. Every case then recurses into the child tag and calls OnBuild, so
    /// hooks run bottom-up.
    /// </summary>
    public void BuildChildren(Tag tag)
    {
        // Assigned first so that each recursive call leaves its template holding its own tag,
        // including the branches that never set Tag explicitly.
        Tag = tag;

        foreach (Tag child in tag.Children)
        {
            Attribute nameAttribute = child.FindAttribute("name");
            Attribute bindAttribute = child.FindAttribute("bind");
            if (nameAttribute != null && bindAttribute != null)
            {

                // The bound node acts as a source to copy: it is hidden, and the clone is kept
                // inactive as well.
                GameObject duplicateResource = FindNode(bindAttribute.Value);
                duplicateResource.SetActive(false);
                GameObject instance = GameObject.Instantiate(duplicateResource,
                                                             duplicateResource.transform.position,
                                                             duplicateResource.transform.rotation);
                // Assigning parent keeps the world scale and recomputes localScale, so the
                // original's localScale is copied back afterwards.
                instance.transform.parent = duplicateResource.transform.parent;
                instance.transform.localScale = duplicateResource.transform.localScale;
                instance.SetActive(false);
                TemplateBase t = InstantiateTemplate(instance, child.Name);
                AddTemplate(t);
                // Renaming the component renames the clone's GameObject, and that name is what
                // GetChildTemplate, FindTemplate and ResolveTemplate match later.
                t.name = nameAttribute.Value;
                t.BuildChildren(child);
                t.OnBuild();
            }
            else if (bindAttribute != null)
            {
                // Without a name the template goes onto the existing bound node, so several
                // bind-only tags naming one node stack components on the same GameObject.
                GameObject go = FindNode(bindAttribute.Value);
                TemplateBase t = InstantiateTemplate(go, child.Name);
                AddTemplate(t);
                t.Tag = child;
                t.BuildChildren(child);
                t.OnBuild();
            }
            else if (nameAttribute != null)
            {
                // The new GameObject is placed under this template's transform, so FindNode from
                // here can reach it.
                GameObject go = new GameObject(nameAttribute.Value);
                go.transform.parent = this.transform;
                TemplateBase t = InstantiateTemplate(go, child.Name);
                AddTemplate(t);
                t.name = nameAttribute.Value;
                t.BuildChildren(child);
                t.OnBuild();
            }
            else
            {
                // The child template shares this GameObject, so it carries the same name and
                // transform as its parent template.
                TemplateBase t = InstantiateTemplate(gameObject, child.Name);
                AddTemplate(t);
                t.BuildChildren(child);
                t.OnBuild();
            }
        }
    }

    /// <summary>
    /// Pre-order: each template is set up before its children, and a template without a Tag is
    /// skipped while its children are still visited.
    /// </summary>
    public void SetupChildren()
    {
        if (Tag != null)
        {
            OnSetup(Tag);
        }
        foreach (TemplateBase child in Children)
        {
            child.SetupChildren();
        }
    }

    /// <summary>
    /// Same pre-order walk as SetupChildren, but OnStart runs whether or not a Tag was assigned.
    /// </summary>
    public void StartChildren()
    {
        OnStart();
        foreach (TemplateBase child in Children)
        {
            child.StartChildren();
        }
    }

    /// <summary>
    /// Adds a tagless template of type Template plus the name to this GameObject, so it gets no
    /// OnSetup unless a Tag is set later.
    /// </summary>
    public TemplateBase AddTemplate(string name)
    {
        TemplateBase template = InstantiateTemplate(gameObject, name);
        AddTemplate(template);
        return template;
    }

    /// <summary>
    /// Changes only the template tree; the Unity transform hierarchy is left as it is.
    /// </summary>
    public void AddTemplate(TemplateBase template)
    {
        Children.Add(template);
        template.Parent = this;
    }

    /// <summary>
    /// Looks at direct children only, compares names case-sensitively and returns the first match
    /// in insertion order, or null.
    /// </summary>
    public TemplateBase GetChildTemplate(string name)
    {
        foreach (TemplateBase child in Children)
        {
            if (child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches any child assignable to T, including subclasses of T.
    /// </summary>
    public T GetChildTemplate<T>() where T : TemplateBase
    {
        foreach (TemplateBase child in Children)
        {
            if (child is T)
            {
                return child as T;
            }
        }
        return null;
    }

    public T GetChildTemplate<T>(string name) where T : TemplateBase
    {
        foreach (TemplateBase child in Children)
        {
            if ((child is T) && (child.name == name))
            {
                return child as T;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every direct child with the name instead of the first, returning an empty list
    /// rather than null when none match.
    /// </summary>
    public IEnumerable<TemplateBase> GetChildrenTemplate(string name)
    {
        List<TemplateBase> templates = new List<TemplateBase>();

        foreach (TemplateBase child in Children)
        {
            if (child.name == name)
            {
                templates.Add(child);
            }
        }
        return templates;
    }

    public IEnumerable<T> GetChildrenTemplate<T>() where T : TemplateBase
    {
        List<T> templates = new List<T>();
        foreach (TemplateBase child in Children)
        {
            if (child is T)
            {
                templates.Add(child as T);
            }
        }
        return templates;
    }

    public IEnumerable<T> GetChildrenTemplate<T>(string name) where T : TemplateBase
    {
        List<T> templates = new List<T>();
        foreach (TemplateBase child in Children)
        {
            if ((child is T) && child.name == name)
            {
                templates.Add(child as T);
            }
        }
        return templates;
    }

    /// <summary>
    /// Depth-first pre-order search of this template and its descendants, comparing GameObject
    /// names case-insensitively. Templates sharing one GameObject all carry its name, so the first
    /// one visited wins.
    /// </summary>
    public TemplateBase FindTemplate(string name)
    {
        if (gameObject.name.Equals(name, StringComparison.OrdinalIgnoreCase))
        {
            return this;
        }

        foreach (TemplateBase child in Children)
        {
            TemplateBase t = child.FindTemplate(name);

            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Only a template that matches the name and is also a T ends the search; a same-named template
    /// of another type is passed over and its subtree is still searched.
    /// </summary>
    public T FindTemplate<T>(string name) where T : class
    {
        if (gameObject.name.Equals(name, StringComparison.OrdinalIgnoreCase) && this is T)
        {
            return this as T;
        }

        foreach (TemplateBase child in Children)
        {
            T t = child.FindTemplate<T>(name);

            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Because this template is checked first, calling it on an instance of T returns the caller
    /// itself.
    /// </summary>
    public T FindTemplate<T>() where T : class
    {
        if (this is T)
        {
            return this as T;
        }

        foreach (TemplateBase child in Children)
        {
            T t = child.FindTemplate<T>();

            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects matches in pre-order, starting with this template. Example: root A with children B
    /// and C, where A and C are T, yields A then C.
    /// </summary>
    public IEnumerable<T> FindAllTemplates<T>() where T : class
    {
        List<T> results = new List<T>();

        if (this is T)
        {
            results.Add(this as T);
        }

        foreach (TemplateBase child in Children)
        {
            IEnumerable<T> childResults = child.FindAllTemplates<T>();
            if (childResults.Any())
            {
                results.AddRange(childResults);
            }
        }

        return results;
    }

    /// <summary>
    /// Searches outward from this template instead of downward; the private overload below carries
    /// out the walk.
    /// </summary>
    public TemplateBase ResolveTemplate(string name)
    {
        return ResolveTemplate(this, name);
    }

    public T ResolveTemplate<T>(string name) where T : TemplateBase
    {
        return ResolveTemplate<T>(this, name);
    }

    public T ResolveTemplate<T>() where T : TemplateBase
    {
        return ResolveTemplate<T>(this);
    }

    /// <summary>
    /// Searches the Unity transform hierarchy under this GameObject rather than the template tree;
    /// it logs an error and returns null when no node has the name.
    /// </summary>
    public GameObject FindNode(string name)
    {
        GameObject t = FindNodeWide(gameObject, name);
        if (t != null)
        {
            return t.gameObject;
        }
        Debug.LogError(string.Format("Node can't be fount in hierarchy: {0}", name));
        return null;
    }

    /// <summary>
    /// Cancels any pending OnShown call and deactivates after 1.1 times the delay, for example 2 s
    /// becomes 2.2 s.
    /// </summary>
    public void DisableAfter(float seconds)
    {
        CancelInvoke("InvokedShownAfter");
        Invoke("InvokedDisableAfter", seconds * 1.1f);
    }

    public void ShownAfter()
    {
        ShownAfter(0);
    }

    /// <summary>
    /// The GameObject is activated immediately, any pending deactivation is cancelled, and only
    /// OnShown waits for the delay.
    /// </summary>
    public void ShownAfter(float seconds)
    {
        gameObject.SetActive(true);
        CancelInvoke("InvokedDisableAfter");
        Invoke("InvokedShownAfter", seconds);
    }

    /// <summary>
    /// Only one command is held. A second call before the first delay ends replaces the first
    /// command. The earlier timer then runs the newer command, and the later timer finds the field
    /// already cleared.
    /// </summary>
    public void ExecuteAfter(ICommand Command, float seconds)
    {
        mCommandToExecuteAfter = Command;
        Invoke("InvokedExecuteAfter", seconds);
    }

    private TemplateBase FindRoot()
    {
        TemplateBase found = this;
        while (found.Parent != null)
        {
            found = found.Parent;
        }
        return found;
    }

    /// <summary>
    /// Maps a tag name to a component type by prefixing Template and removing dots, for example
    /// Ut.Parameter becomes TemplateUtParameter, then adds it; each failure is logged and yields
    /// null.
    /// </summary>
    private TemplateBase InstantiateTemplate(GameObject go, string name)
    {
        string typeName = "Template" + name.Replace(".", string.Empty);

        Type type = Reflection.GetTemplateType(typeName);

        if (type == null)
        {
            Debug.LogError(string.Format("Template type can't be obtained: {0}", typeName));
            return null;
        }

        Component component = go.AddComponent(type);
        if (component == null)
        {
            Debug.LogError(string.Format("Template component can't be added: {0}", typeName));
            return null;
        }

        TemplateBase template = component as TemplateBase;
        if (template == null)
        {
            Debug.LogError(string.Format("Template component can't be converted to TemplateBase class: {0}", typeName));
            return null;
        }

        return template;
    }

    /// <summary>
    /// Checks the node, then all its direct children, and only then recurses child by child.
    /// Example: root with children A and B, where A holds a node named X and B is named X, returns
    /// B.
    /// </summary>
    private GameObject FindNodeWide(GameObject go, string name)
    {
        if (go.name.Equals(name, StringComparison.OrdinalIgnoreCase))
        {
            return go;
        }
        foreach (Transform child in go.transform)
        {
            if (child.name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return child.gameObject;
            }
        }
        foreach (Transform child in go.transform)
        {
            GameObject t = FindNodeWide(child.gameObject, name);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Tries the template itself, then its direct children, then repeats from each ancestor in
    /// turn. This reaches siblings and ancestors' siblings but not grandchildren. Names compare
    /// case-sensitively, unlike FindTemplate.
    /// </summary>
    private TemplateBase ResolveTemplate(TemplateBase t, string name)
    {
        if (t.name == name)
        {
            return t;
        }

        TemplateBase found = t.GetChildTemplate(name);
        if (found != null)
        {
            return found;
        }

        if (t.Parent != null)
        {
            return ResolveTemplate(t.Parent, name);
        }

        return null;
    }

    private T ResolveTemplate<T>(TemplateBase t, string name) where T : TemplateBase
    {
        if ((t is T) && (t.name == name))
        {
            return t as T;
        }

        T found = t.GetChildTemplate<T>(name);
        if (found != null)
        {
            return found;
        }

        if (t.Parent != null)
        {
            return ResolveTemplate<T>(t.Parent, name);
        }

        return null;
    }

    /// <summary>
    /// Since t is checked first, a caller that is itself a T resolves to itself.
    /// </summary>
    private T ResolveTemplate<T>(TemplateBase t) where T : TemplateBase
    {
        if (t is T)
        {
            return t as T;
        }

        T found = t.GetChildTemplate<T>();
        if (found != null)
        {
            return found;
        }

        if (t.Parent != null)
        {
            return ResolveTemplate<T>(t.Parent);
        }

        return null;
    }

    /// <summary>
    /// Invoke and CancelInvoke reach these methods by their name strings, so renaming them breaks
    /// the scheduled calls.
    /// </summary>
    private void InvokedDisableAfter()
    {
        gameObject.SetActive(false);
    }

    private void InvokedShownAfter()
    {
        OnShown();
    }

    /// <summary>
    /// The field is cleared after running so a later timer cannot repeat the same command.
    /// </summary>
    private void InvokedExecuteAfter()
    {
        if (mCommandToExecuteAfter != null)
        {
            mCommandToExecuteAfter.Execute();
            mCommandToExecuteAfter = null;
        }
    }

    /// <summary>
    /// The list is created here so Children is usable as soon as AddComponent creates the
    /// component.
    /// </summary>
    protected TemplateBase()
    {
        mChildren = new List<TemplateBase>();
    }

    private ICommand mCommandToExecuteAfter;

    private List<TemplateBase> mChildren;
}

/// <summary>
/// Template type whose setup only logs a marker line; it adds no other behaviour.
/// </summary>
public class TemplateData : TemplateBase
{
    public TemplateData()
    {
    }

    public override void OnSetup(Tag tag)
    {
        Debug.Log("IT IS START OF TemplateData __________");
    }
}

/// <summary>
/// Sends custom events, transactions and the user id to Unity Analytics, optionally repeating each
/// event under a prefix read from a parameter template.
/// </summary>
public class TemplateInAnalytics : TemplateBase
{
    private enum AnalyticsType
    {
        UnityAnalytics
    }

    private AnalyticsType analyticsType;
    private string prefix;

    public TemplateInAnalytics()
    {
    }

    public override void OnSetup(Tag tag)
    {
        base.OnSetup(tag);
        Attribute analyticsTypeAttribute = tag.FindAttribute("analytics");
        if (analyticsTypeAttribute != null)
        {
            // Any value other than unity leaves the field at its default, which is the enum's only
            // member, so every path ends with UnityAnalytics.
            if (analyticsTypeAttribute.Value.CompareTo("unity") == 0)
            {
                analyticsType = AnalyticsType.UnityAnalytics;
            }
        }
        else
        {
            analyticsType = AnalyticsType.UnityAnalytics;
        }

        Attribute prefixAttribute = tag.FindAttribute("prefix");
        if (prefixAttribute != null)
        {
            // The prefix attribute names a TemplateUtParameter found from the root rather than a
            // literal prefix; a parameter value of 0 means no prefix.
            TemplateUtParameter templateUtParameter = TemplateRoot.Instance.FindTemplate<TemplateUtParameter>(prefixAttribute.Value);
            prefix = templateUtParameter.ValueAsString.CompareTo("0") == 0 ? string.Empty : templateUtParameter.ValueAsString;
        }
        else
        {
            prefix = string.Empty;
        }
    }

    /// <summary>
    /// Sends the event with a single value entry set to 1.
    /// </summary>
    public void LogEvent(string eventId)
    {
        var dict = new Dictionary<string, object>();
        dict.Add("value", 1);
        LogEvent(eventId, dict);
    }


    /// <summary>
    /// Sends the event as given, and again as prefix_eventId when a prefix is set. For example,
    /// prefix beta and event level_start send both. The prefix is assigned only in OnSetup, so this
    /// must not run before setup.
    /// </summary>
    public void LogEvent(string eventId, Dictionary<string, object> dict)
    {
        if (analyticsType == AnalyticsType.UnityAnalytics)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(eventId, dict);
        }

        if (prefix.Length > 0)
        {
            string prefixEventId = prefix.Length > 0 ? prefix + "_" + eventId : eventId;
            if (analyticsType == AnalyticsType.UnityAnalytics)
            {
                UnityEngine.Analytics.Analytics.CustomEvent(prefixEventId, dict);
            }
        }
    }


    public void LogTransaction(string id, decimal amount, string currency)
    {
        if (analyticsType == AnalyticsType.UnityAnalytics)
        {
            UnityEngine.Analytics.Analytics.Transaction(id, amount, currency);
        }
    }

    public void LogUserId(string id)
    {
        if (analyticsType == AnalyticsType.UnityAnalytics)
        {
            UnityEngine.Analytics.Analytics.SetUserId(id);
        }
    }
}

/// <summary>
/// Store menu that connects its tab items, tab buttons, and the more-info and buy dialogs, keeping
/// items by name and refreshing their buy buttons.
/// </summary>
public class TemplateInMarket : TemplateUiMenu
{
    public enum StoreTypes
    {
        OpenIAB
    }

    public TemplateInMarket()
    {
    }

    public AnimationClip AnimationShowClip
    {
        get
        {
            return animationShow;
        }
    }

    public AnimationClip AnimationHideClip
    {
        get
        {
            return animationHide;
        }
    }

    /// <summary>
    /// Every store branch sets OpenIAB, the enum's only value; each remaining attribute configures
    /// one optional feature only when present.
    /// </summary>
    public override void OnSetup(Tag tag)
    {
        Attribute storeTypeAttribute = tag.FindAttribute("store");
        if (storeTypeAttribute != null)
        {
            if (storeTypeAttribute.Value.CompareTo("OpenIAB") == 0)
            {
                storeType = StoreTypes.OpenIAB;
            }
            else
            {
                storeType = StoreTypes.OpenIAB;
            }
        }
        else
        {
            storeType = StoreTypes.OpenIAB;
        }

        Attribute moreDialogAttribute = tag.FindAttribute("moreDialog");
        if (moreDialogAttribute != null)
        {
            // The dialogs are looked up by name from the root, not inside this subtree, and each
            // receives this store through SetStore.
            mDialog = TemplateRoot.Instance.FindTemplate<TemplateUiMarketMoreDialog>(moreDialogAttribute.Value);
            mDialog.SetStore(this);
        }

        Attribute buyDialogAttribute = tag.FindAttribute("buyDialog");
        if (buyDialogAttribute != null)
        {
            mBuyDialog = TemplateRoot.Instance.FindTemplate<TemplateUiMarketBuyDialog>(buyDialogAttribute.Value);
            mBuyDialog.SetStore(this);
        }

        Attribute animationShowAttribute = tag.FindAttribute("animationShow");
        if (animationShowAttribute != null)
        {
            // Animation names are resolved through the resource template, and the clips are
            // exposed through the two properties above.
            animationShow = TemplateUtResource.FindResource(animationShowAttribute.Value).AsAnimation;
        }

        Attribute animationHideAttribute = tag.FindAttribute("animationHide");
        if (animationHideAttribute != null)
        {
            animationHide = TemplateUtResource.FindResource(animationHideAttribute.Value).AsAnimation;
        }

        Attribute iOsAttribute = tag.FindAttribute("iOs");
        if (iOsAttribute != null)
        {
            iOsKey = iOsAttribute.Value.ToString();
        }

        Attribute googlePlayAttribute = tag.FindAttribute("googleplay");
        if (googlePlayAttribute != null)
        {
            googlePlayKey = googlePlayAttribute.Value.ToString();
        }
    }

    private void HandleOnPurchaseFailed(int errorCode, string error)
    {
        Debug.LogError("Error " + errorCode + " : " + error);
    }

    /// <summary>
    /// Runs after every template's OnSetup, so items and buttons anywhere below this store exist.
    /// Each item and button gets this store, items are indexed by name, and only the first tab is
    /// left open.
    /// </summary>
    public override void OnStart()
    {
        IEnumerable<TemplateUiMarketTabItem> itemsFinded = this.FindAllTemplates<TemplateUiMarketTabItem>();
        items = new Dictionary<string, TemplateUiMarketTabItem>();

        if (storeType == StoreTypes.OpenIAB)
        {
            List<string> skus = new List<string>();
            foreach (TemplateUiMarketTabItem item in itemsFinded)
            {
                if (item.IsInAppPurchase)
                {
                    skus.Add(item.GooglePlay_SKU);
                }
            }
        }

        foreach (TemplateUiMarketTabItem item in itemsFinded)
        {
            item.SetStore(this);
            // Dictionary.Add throws ArgumentException on a repeated key, so item names under one
            // store must be unique.
            items.Add(item.name, item);
        }

        tabButtons = this.FindAllTemplates<TemplateUiMarketTabButton>();
        foreach (TemplateUiMarketTabButton tabButton in tabButtons)
        {
            tabButton.SetStore(this);
            // Each button's handler is added to onTabSwitch, so HideAllTabs notifies every button.
            onTabSwitch += tabButton.OnTabSwitch;
        }

        // Hides every bar and fires onTabSwitch before the loop below reopens just one tab.
        HideAllTabs();

        foreach (TemplateUiMarketTabButton tabButton in tabButtons)
        {
            tabButton.Tab.ShowBar();
            tabButton.SetInterActive(false);
            // The break limits this to the first button in tree order, whose tab is shown and
            // whose button is made non-interactive.
            break;
        }
    }

    /// <summary>
    /// The buy buttons are refreshed each time the store is shown.
    /// </summary>
    public override void OnShown()
    {
        UpdateItems();
    }

    /// <summary>
    /// Needs tabButtons from OnStart, so it can only be called after the store has started.
    /// </summary>
    public void HideAllTabs()
    {
        foreach (TemplateUiMarketTabButton tabButton in tabButtons)
        {
            tabButton.Tab.HideBar();
        }
        onTabSwitch.Invoke();
    }

    public void ShowDialogMore(TemplateUiMarketTabItemMore itemMore, string more)
    {
        ShowDialogMore(itemMore, more, null);
    }

    /// <summary>
    /// The two dialogs are exclusive: opening this one closes the buy dialog, and ShowDialogBuy
    /// does the reverse. A null sprite hides the image instead of keeping the previous one.
    /// </summary>
    public void ShowDialogMore(TemplateUiMarketTabItemMore itemMore, string more, Sprite sprite)
    {
        if (mDialog != null)
        {
            mDialog.SetText(more);
            if (sprite != null)
            {
                mDialog.SetSprite(sprite);
            }
            else
            {
                mDialog.HideSprite();
            }
            mDialog.Open();
        }
        if (mBuyDialog != null)
        {
            mBuyDialog.Close();
        }
    }

    public void ShowDialogBuy(TemplateUiMarketTabItem item)
    {
        if (mBuyDialog != null)
        {
            mBuyDialog.SetItem(item);
            mBuyDialog.Open();
        }
        if (mDialog != null)
        {
            mDialog.Close();
        }
    }

    public void CloseDialogMore()
    {
        if (mDialog != null)
        {
            mDialog.Close();
        }
    }

    public void CloseDialogBuy()
    {
        if (mBuyDialog != null)
        {
            mBuyDialog.Close();
        }
    }

    /// <summary>
    /// Needs items from OnStart; each buy button follows CanBuy, and CheckSelectButton runs
    /// afterwards for every item.
    /// </summary>
    public void UpdateItems()
    {
        foreach (TemplateUiMarketTabItem item in items.Values)
        {
            if (item.CanBuy())
            {
                item.SetInterActiveBuyButton(true);
            }
            else
            {
                item.SetInterActiveBuyButton(false);
            }
            item.CheckSelectButton();
        }
    }

    /// <summary>
    /// Refreshes every item, not just the bought one, so all buy buttons reflect the state after
    /// Buy.
    /// </summary>
    public void BuyItem(TemplateUiMarketTabItem item)
    {
        item.Buy();
        UpdateItems();
    }

    /// <summary>
    /// On success the purchase is passed to every item's HandleOnPurchaseSucceded; on failure only
    /// the error code and text are logged.
    /// </summary>
    public void BuyInApp(string sku)
    {
        Billing.Purchase(sku, bought => { foreach (TemplateUiMarketTabItem item in items.Values) item.HandleOnPurchaseSucceded(bought); }, HandleOnPurchaseFailed);
    }

    /// <summary>
    /// Filled in OnStart and keyed by GameObject name.
    /// </summary>
    private Dictionary<string, TemplateUiMarketTabItem> items;
    private IEnumerable<TemplateUiMarketTabButton> tabButtons;
    private TemplateUiMarketMoreDialog mDialog;
    private TemplateUiMarketBuyDialog mBuyDialog;

    private AnimationClip animationShow;
    private AnimationClip animationHide;

    private string iOsKey;
    private string googlePlayKey;
    private StoreTypes storeType;

    static private Action ct;
    /// <summary>
    /// Starts as an empty action so HideAllTabs can invoke it before any button subscribes.
    /// </summary>
    public Action onTabSwitch = () => {};
}

/// <summary>
/// Reads push notification settings from its tag and forwards tags and messages to
/// PushNotifications.
/// </summary>
public class TemplateInPushNotification : TemplateBase
{
    private string appId = string.Empty;
    private string googlePlayProjectId = string.Empty;

    public TemplateInPushNotification()
    {
    }

    /// <summary>
    /// A missing attribute only logs a warning and leaves that field as an empty string.
    /// </summary>
    public override void OnSetup(Tag tag)
    {
        Attribute appIdAttribute = tag.FindAttribute("appId");
        if (appIdAttribute != null)
        {
            appId = appIdAttribute.Value;
        }
        else
        {
            Debug.LogWarning("Push notification doesn't set app id");
        }

        Attribute googlePlayAttribute = tag.FindAttribute("google");
        if (googlePlayAttribute != null)
        {
            googlePlayProjectId = googlePlayAttribute.Value;
        }
        else
        {
            Debug.LogWarning("Poush notification doesn't set google project id");
        }

        if (appId.Length > 0)
        {
        }
    }

    private void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        Debug.Log("GameControllerExample:HandleNotification:message" + message);
    }

    public void SendTag(string key, string val)
    {
        PushNotifications.SendTag(key, val);
    }

    /// <summary>
    /// Sends with a delay of zero seconds.
    /// </summary>
    public void PushNotification(string notificationText)
    {
        PushNotification(notificationText, 0);
    }

    public void PushNotification(string notificationText, float delaySeconds)
    {
        PushNotifications.Send(notificationText, delaySeconds);
    }
}

/// <summary>
/// Periodically runs the onrate expression while the product is not marked rated, at most once per
/// span. It keeps the last run date in a storage template under keys built from the product id.
/// </summary>
public class TemplateInRate : TemplateBase
{
    public TemplateInRate()
    {
    }

    /// <summary>
    /// Reads attributes through the Tag property; under SetupChildren this is the same object as
    /// the tag parameter. Missing or invalid onrate and storage only log errors.
    /// </summary>
    public override void OnSetup(Tag tag)
    {
        Debug.Log("IT IS START OF TemplateInRate __________");

        Attribute re = Tag.FindAttribute("onrate");
        if (re != null)
        {
            mOnRate = Expression.Create(this, re.Value);
            if (mOnRate == null)
            {
                Debug.LogError("TemplateInRate - please specify correct parameter: onrate");
            }
        }
        else
        {
            Debug.LogError("TemplateInRate - parameter reqired: onrate");
        }

        var saStorage = Tag.FindAttribute("storage");
        if (saStorage != null)
        {
            mStorage = TemplateRoot.Instance.FindTemplate<TemplateUtStorage>(saStorage.Value);
            if (mStorage == null)
            {
                Debug.LogError("TemplateInRate - please specify correct parameter: storage");
            }
        }
        else
        {
            Debug.LogError("TemplateInRate - parameter reqired: storage");
        }

        // Uses TimeSpan.TryParse format, for example 2.00:00:00 is two days and 1:00:00 is one
        // hour; a bad or missing value keeps the one-day default.
        var sa = Tag.FindAttribute("span");
        if (sa != null)
        {
            TimeSpan span;
            if (TimeSpan.TryParse(sa.Value, out span))
            {
                mSpan = span;
            }
            else
            {
                Debug.LogError("TemplateInRate - please specify correct parameter: span");
            }
        }

        // resolve template identity

        mTemplateUtIdentity = Root.FindTemplate<TemplateUtIdentity>();
        if (mTemplateUtIdentity == null)
        {
            Debug.LogError("TemplateInRate - TemplateUtIdentity required!");
        }

        // start update

        Invoke("OnRate", FIRST_RATE_SECONDS);
    }

    /// <summary>
    /// Polls every UPDATE_RATE_SECONDS after a first delay of FIRST_RATE_SECONDS; once IsRated is
    /// true it returns without rescheduling, which ends the loop.
    /// </summary>
    private void OnRate()
    {
        if (IsRated)
        {
            // user rated product previously, stop update
            CancelInvoke("OnRate");
            return;
        }

        // The stored date has day precision and loads as midnight. With the one-day span, a run at
        // 23:50 becomes due again at 00:00, ten minutes later.
        if (DateTime.Now - LoadUpdateDate(mStorage) >= mSpan)
        {
            // if time to run
            mOnRate.Execute();

            // Saving after the run restarts the span from today.
            SaveUpdateDate(mStorage);
        }

        Invoke("OnRate", UPDATE_RATE_SECONDS);
    }

    /// <summary>
    /// Stored under ProductIdNormalized plus .rate.israted, and setting it saves the storage at
    /// once; setting true stops OnRate at its next poll.
    /// </summary>
    public bool IsRated
    {
        get
        {
            return UTObject.AsBoolean(mStorage.GetValue(mTemplateUtIdentity.ProductIdNormalized + ".rate.israted"));
        }
        set
        {
            mStorage.SetValue(mTemplateUtIdentity.ProductIdNormalized + ".rate.israted", value);
            mStorage.Save();
        }
    }

    /// <summary>
    /// Only year, month and day are stored, so the time of day is dropped.
    /// </summary>
    private void SaveUpdateDate(IStorage storage)
    {
        DateTime date = DateTime.Now;

        // update

        storage.SetValue(mTemplateUtIdentity.ProductIdNormalized + ".rate.update.year", date.Year);
        storage.SetValue(mTemplateUtIdentity.ProductIdNormalized + ".rate.update.month", date.Month);
        storage.SetValue(mTemplateUtIdentity.ProductIdNormalized + ".rate.update.day", date.Day);
        storage.Save();
    }

    /// <summary>
    /// A missing year key means no date was saved yet, so today is stored first. With the one-day
    /// default, the first calendar day therefore never triggers a run.
    /// </summary>
    private DateTime LoadUpdateDate(IStorage storage)
    {
        if (!storage.HasKey(mTemplateUtIdentity.ProductIdNormalized + ".rate.update.year"))
        {
            // if not contatined
            SaveUpdateDate(storage);
        }

        // load

        int year = UTObject.AsInteger(storage.GetValue(mTemplateUtIdentity.ProductIdNormalized + ".rate.update.year"));
        int month = UTObject.AsInteger(storage.GetValue(mTemplateUtIdentity.ProductIdNormalized + ".rate.update.month"));
        int day = UTObject.AsInteger(storage.GetValue(mTemplateUtIdentity.ProductIdNormalized + ".rate.update.day"));;
        return new DateTime(year, month, day);
    }

    IStorage mStorage;
    IExpression mOnRate;
    TemplateUtIdentity mTemplateUtIdentity;
    TimeSpan mSpan = new TimeSpan(1, 0, 0, 0); // once per day

    /// <summary>
    /// Both values are in seconds: the wait before the first poll and the interval between later
    /// polls.
    /// </summary>
    const float FIRST_RATE_SECONDS = 3.0f;
    const float UPDATE_RATE_SECONDS = 150.0f;
}

/// <summary>
/// Shares text on Android through a Java plugin's static share method, taking a title and default
/// text from its tag.
/// </summary>
public class TemplateInShare : TemplateBase
{
    public TemplateInShare()
    {
    }

    /// <summary>
    /// The Java handles go into static fields shared by all instances, so CallShare works only
    /// after some instance has run OnSetup.
    /// </summary>
    public override void OnSetup(Tag tag)
    {
        sharePluginClass = new AndroidJavaClass("com.ari.tool.UnityAndroidTool");
        if (sharePluginClass == null)
        {
            Debug.Log("sharePluginClass is null");
        }
        else
        {
            Debug.Log("sharePluginClass is not null");
        }

        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        Attribute androidtitle = tag.FindAttribute("androidtitle");
        if (androidtitle != null)
        {
            title = androidtitle.Value;
        }

        Attribute text = tag.FindAttribute("text");
        if (text != null)
        {
            content = text.Value;
        }
    }

    public override void OnStart()
    {

    }

    public void AndroidShare()
    {
        AndroidShare(content);
    }

    /// <summary>
    /// Uses the tag's title and an empty subject, with the given text as the body.
    /// </summary>
    public void AndroidShare(string text)
    {
        CallShare(title, string.Empty, text);
    }

    /// <summary>
    /// Passes headline, subject and text to the plugin's share method in that order.
    /// </summary>
    public static void CallShare(string headline, string subject, string text)
    {
        Debug.Log("share call start");
        sharePluginClass.CallStatic("share", headline, subject, text);
        Debug.Log("share call end");
    }

    static private AndroidJavaClass sharePluginClass;
    static private AndroidJavaClass unityPlayer;
    static private AndroidJavaObject currActivity;

    private string title;
    private string content;
}

/// <summary>
/// Holds default image and page URLs from its tag and forwards Twitter login, logout and posting to
/// SocialSignIn.
/// </summary>
public class TemplateInSocial : TemplateBase
{
    public TemplateInSocial()
    {
    }

    /// <summary>
    /// Both defaults are reset to empty first, so a tag without imageUrl or url never keeps values
    /// from an earlier setup.
    /// </summary>
    public override void OnSetup(Tag tag)
    {
        defaultImageUrl = string.Empty;
        defaultUrl = string.Empty;

        Attribute imageAttribute = tag.FindAttribute("imageUrl");
        if (imageAttribute != null)
        {
            defaultImageUrl = imageAttribute.Value;
        }

        Attribute urlAttribute = tag.FindAttribute("url");
        if (urlAttribute != null)
        {
            defaultUrl = urlAttribute.Value;
        }
    }

    public override void OnStart()
    {
    }

    private void OnSoomlaInitialized()
    {
        Debug.Log("init");
    }

    public void LoginFacebook()
    {

    }

    /// <summary>
    /// The provider is chosen by the string Twitter, and LogoutTwitter and PostTwitter pass the
    /// same key.
    /// </summary>
    public void LoginTwitter()
    {
        SocialSignIn.Login("Twitter");
    }

    public void LogoutFacebook()
    {

    }

    public void LogoutTwitter()
    {
        SocialSignIn.Logout("Twitter");
    }

    public void PostFacebook(string message, string name, string caption)
    {
        Debug.Log("MEssage = " + message);
    }

    public void PostTwitter(string message)
    {
        Debug.Log("MEssage = " + message);
        SocialSignIn.Post("Twitter", message);
    }

    private string defaultImageUrl;
    private string defaultUrl;

    private string lastMessage;
    private string lastCaption;
    private string lastName;

    private bool tryPostFacebook;
    private bool tryPostTwitter;
}

/// <summary>
/// Template type whose setup only logs a marker line.
/// </summary>
public class TemplateItem : TemplateBase
{
    public TemplateItem()
    {
    }

    public override void OnSetup(Tag tag)
    {
        Debug.Log("IT IS START OF TemplateItem __________");
    }
}
