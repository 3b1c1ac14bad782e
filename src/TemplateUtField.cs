/*
 * Copies every attribute of its setup tag into a name-to-value dictionary and exposes that same
 * dictionary as Pairs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TemplateUtField : TemplateBase {
	Dictionary<string, string> mPairs = new Dictionary<string, string>();

	public override void OnSetup(UTXmlParser.Tag tag) {

		Debug.Log ("IT IS START OF TemplateUtField __________");

		foreach(UTXmlParser.Attribute attribute in tag.Attributes) {
			// If an attribute name repeats, the last value is kept.
			mPairs[attribute.Name] = attribute.Value;
		}
	}

	public IDictionary<string, string> Pairs {
		get { return mPairs; }
	}
}
