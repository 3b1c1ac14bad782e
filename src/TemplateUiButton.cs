/*
 * Runs an optional onpress expression and the overridable ActionOnPress when the UI Button is
 * clicked. An optional delay ignores further clicks until it ends. Setup also applies an "enable"
 * attribute to the object's active state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.IO;

public class TemplateUiButton : TemplateBase
{
	private Button							mButton;

	private IExpression						mOnPress;

	private	Action							onPressAction;
	private TimeSpan						mDelay;
	private bool							mIsPressed;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		Debug.Log("IT IS START OF TemplateButton __________");
		mButton			= gameObject.GetComponent<Button>();
		if(mButton	== null)
		{
			Debug.LogErrorFormat("TemplateButton - UI component 'Button' is not available on '{0}'", name);
		}
		else
			mButton.onClick.AddListener(OnPress);
		var	onpress				= tag.FindAttribute("onpress");
		if(onpress != null)
		{
			mOnPress		= Expression.Create(this, onpress.Value);
			onPressAction	= () =>
			{
				mOnPress.Execute();
				ActionOnPress();
			};
		}
		else
		{
			onPressAction	= () =>
			{
				ActionOnPress();
			};
		}
		var	enable			= tag.FindAttribute("enable");
		if(enable != null && enable.Value.IsBoolean())
			gameObject.SetActive(enable.Value.AsBoolean().Value);
		var	delay			= tag.FindAttribute("delay");
		// When the attribute is absent, mDelay stays zero and clicks are never locked out.
		if(delay != null && !TimeSpan.TryParse(delay.Value, out mDelay))
		{
			Debug.LogError("TemplateButton - please specify correct 'delay' attribute");
		}
	}

	protected void OnPress()
	{
		// mIsPressed blocks clicks during the delay; for example, a delay of "00:00:02" ignores
		// clicks for two seconds after one has been handled.
		if(enabled && !mIsPressed)
		{
			onPressAction();
			if(mButton != null && mDelay.Ticks > 0)
			{
				mIsPressed	= true;
				Invoke("EnableButtonInvoke", (float)mDelay.TotalSeconds);
			}
		}
	}
	private void EnableButtonInvoke()
	{
		if(mButton != null)
		{
			mIsPressed	= false;
		}
	}

	/// <summary>
	/// Replaces the press action, and the expression is built again on every press.
	/// </summary>
	public void SetOnPressExpression(UTXmlParser.Attribute execute)
	{
		onPressAction	= () =>
		{
			Expression.Create(this, execute.Value).Execute();
			ActionOnPress();
		};
	}

	

	protected virtual void ActionOnPress()
	{
	}


	public void SetInterActive(bool interactable)
	{
		if (mButton != null) {
			mButton.interactable = interactable;
		}
	}
}
