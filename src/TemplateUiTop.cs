/*
 * Builds a list by cloning a prototype item once per data row. Setup loads the data from the
 * 'url', 'file' or 'resource' attribute and finds the child TemplateUiTopItem to use as the
 * prototype. Each enable destroys the earlier clones and hides the prototype. It then makes one
 * active clone for each row of the first table and hands the clone to that row through Row.Set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TemplateUiTop : TemplateUiMenu
{
	private List<GameObject> mItems = new List<GameObject>();
	private string mUrl;
	private string mResource;
	private Data mData;
	private TemplateUiTopItem mPrototypeItem;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UnityEngine.Debug.Log("IT IS START OF TemplateUiTop __________");
		// Attributes are read from this.Tag rather than the tag argument. When several are given,
		// the later lookup wins: resource over file over url.
		UTXmlParser.Attribute attribute1 = this.Tag.FindAttribute("url");
		if (attribute1 != null)
			this.mData = Data.GetFromUrl(attribute1.Value);
		UTXmlParser.Attribute attribute2 = this.Tag.FindAttribute("file");
		if (attribute2 != null)
			this.mData = Data.GetFromFile(attribute2.Value);
		UTXmlParser.Attribute attribute3 = this.Tag.FindAttribute("resource");
		if (attribute3 != null)
			this.mData = Data.GetFromResource(attribute3.Value);
		if (this.mData == null)
			Debug.LogError("TemplateUiTop - one of the following parameters reqired: url, file, resource!");
		this.mPrototypeItem = this.FindTemplate<TemplateUiTopItem>();
		if (!(this.mPrototypeItem == null))
			return;
		Debug.LogError("TemplateUiTop - 'Item' is not defined. Please, create it as a child template of 'Top'!");
	}

	private void OnEnable()
	{
		this.ClearGeneratedItems();
		// Only the first table is used, and Enumerable.First throws if there is none.
		foreach (Data.Row row in Enumerable.First<Data.Table>(this.mData.Tables).Rows)
		{
			GameObject item = this.GenerateItem();
			row.Set(item.gameObject);
		}
	}

	private GameObject GenerateItem()
	{
		if (!this.mPrototypeItem)
		{
			Debug.LogError("TemplateUiTop - not possible to generate top, because 'Item' is not defined. Please, create it as a child template of 'Top'.");
			return null;
		}

		GameObject Copy = UnityEngine.Object.Instantiate<GameObject>(this.mPrototypeItem.gameObject);
		// The clone takes the prototype's parent and local scale so it sits beside it in the same
		// layout.
		Copy.transform.parent = this.mPrototypeItem.transform.parent;
		Copy.transform.localScale = this.mPrototypeItem.transform.localScale;
		// The current count is appended, so Unity's 'Item(Clone)' names become Item(Clone)0,
		// Item(Clone)1 and so on, restarting at 0 after each clear.
		Copy.name = Copy.name + Enumerable.Count<GameObject>(this.mItems);
		Copy.SetActive(true);
		this.mItems.Add(Copy);
		return Copy;
	}

	private void ClearGeneratedItems()
	{
		// Hiding the prototype keeps it out of the visible list while it stays available to clone;
		// each clone is activated after copying.
		this.mPrototypeItem.gameObject.SetActive(false);
		using (List<GameObject>.Enumerator enumerator = this.mItems.GetEnumerator())
		{
			while (enumerator.MoveNext())
				UnityEngine.Object.Destroy(enumerator.Current);
		}
		this.mItems.Clear();
	}
}
