/*
 * During setup, compiles the tag's onexecute attribute into an expression bound to this template,
 * and runs it on each Execute call.
 */
using System;
using UnityEngine;

public class TemplateUtCommand : TemplateBase {
	private IExpression mOnExecute;

	public override void OnSetup(UTXmlParser.Tag tag) {

		Debug.Log ("IT IS START OF TemplateUtCommand __________");

		UTXmlParser.Attribute onExecuteAttribute = Tag.FindAttribute("onexecute");
		if(onExecuteAttribute != null) {
			mOnExecute = Expression.Create(this, onExecuteAttribute.Value);
		}
	}

	public void Execute() {
		// Without the attribute, Execute does nothing.
		if(mOnExecute != null) {
			mOnExecute.Execute();
		}
	}
}
