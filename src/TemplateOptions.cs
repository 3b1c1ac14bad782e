/*
 * Runs an options menu as an edit-then-apply-or-cancel form over child parameters. OnStart links
 * each child parameter to the same-named parameter resolved from the parent through a BindingAuto.
 * It also links each one to a private ParameterBase cache copy through a BindingManual. Apply and
 * Cancel only record a choice. OnDisable acts on it: Apply runs the general bindings'
 * ApplySecondary and re-runs the cache bindings, while Cancel runs the cache bindings'
 * ApplySecondary. OnEnable resets the choice, so closing the menu without either call runs no
 * binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TemplateOptions : TemplateUiMenu
{
	/// <summary>
	/// Stays UNKNOWN unless Apply or Cancel is called after the last enable, and OnDisable skips
	/// all bindings in that case.
	/// </summary>
	private TemplateOptions.State mCurrentState = TemplateOptions.State.UNKNOWN;
	private List<IParameter> mGeneralParameters = new List<IParameter>();
	private List<IParameter> mLocalParameters = new List<IParameter>();
	private List<IParameter> mCacheParameters = new List<IParameter>();
	private List<IBinding> mGeneralBindings = new List<IBinding>();
	private List<IBinding> mCacheBindings = new List<IBinding>();

	public override void OnStart()
	{
		UnityEngine.Debug.Log("IT IS START OF TemplateOptions __________");
		// Local parameters are the child TemplateUtParameter templates, and each one's Name is the
		// key used to resolve its partner in the parent.
		this.mLocalParameters.AddRange(this.GetChildrenTemplate<TemplateUtParameter>().Cast<IParameter>());
		foreach (IParameter utParameter in this.mLocalParameters)
		{
			TemplateUtParameter templateUtParameter = this.Parent.ResolveTemplate<TemplateUtParameter>(utParameter.Name);
			this.mGeneralParameters.Add(templateUtParameter);
			BindingAuto bindingAuto = new BindingAuto(templateUtParameter, utParameter);
			this.mGeneralBindings.Add(bindingAuto);
			bindingAuto.ApplyPrimary();
		}
		// The cache holds one ParameterBase per local parameter, in the same order, carrying only
		// the name until its manual binding is first applied here.
		foreach (IParameter otherParameter in this.mLocalParameters)
		{
			ParameterBase parameterBase = new ParameterBase();
			parameterBase.Name = otherParameter.Name;
			this.mCacheParameters.Add(parameterBase);
			BindingManual bindingManual = new BindingManual(otherParameter, parameterBase);
			this.mCacheBindings.Add(bindingManual);
			bindingManual.ApplyPrimary();
		}
	}

	public void Apply()
	{
		this.mCurrentState = TemplateOptions.State.APPLY;
	}

	public void Cancel()
	{
		this.mCurrentState = TemplateOptions.State.CANCEL;
	}

	private void OnEnable()
	{
		this.mCurrentState = TemplateOptions.State.UNKNOWN;
		// Re-running the cache bindings' ApplyPrimary on every enable refreshes the cache at the
		// start of each visit, the same call OnStart makes once.
		this.mCacheBindings.ForEach(b => b.ApplyPrimary());
	}

	private void OnDisable()
	{
		if (this.mCurrentState == TemplateOptions.State.APPLY)
		{
			this.mGeneralBindings.ForEach(b => b.ApplySecondary());
			// The cache bindings are re-run after the general ones, the same call OnEnable makes.
			this.mCacheBindings.ForEach(b => b.ApplyPrimary());
		}
		else
		{
			// Any state other than APPLY or CANCEL leaves both sets of bindings untouched.
			if (this.mCurrentState != TemplateOptions.State.CANCEL)
				return;
			this.mCacheBindings.ForEach(b => b.ApplySecondary());
		}
	}

	private enum State
	{
		UNKNOWN,
		APPLY,
		CANCEL,
	}
}
