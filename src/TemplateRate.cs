/*
 * Schedules a rate prompt. The first check runs a few seconds after setup, and later checks
 * repeat. Each check runs the onrate expression when the stored last-prompt date is at least the
 * span old, one day by default. Checks stop once the israted flag is stored. All storage keys are
 * prefixed with the normalized product id taken from the identity template.
 */
using System;
using UnityEngine;

public class TemplateRate : TemplateBase
{
	private const float							FIRST_RATE_SECONDS	= 3.0f;
	private const float							UPDATE_RATE_SECONDS	= 150.0f;

	private IStorage							mStorage;
	private IExpression							mOnRate;
	private TemplateUtIdentity					mTemplateIdentity;
	/// <summary>
	/// Defaults to one day; a "span" attribute in TimeSpan format replaces it.
	/// </summary>
	private TimeSpan							mSpan				= new TimeSpan(1, 0, 0, 0);
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		Debug.Log("IT IS START OF TemplateRate __________");

		UTXmlParser.Attribute	onrate		= Tag.FindAttribute("onrate");
		if (onrate != null)
		{
			mOnRate	= Expression.Create(this, onrate.Value);
			if(mOnRate == null)
				Debug.LogError("TemplateRate - please specify correct parameter: onrate");
		}
		else
			Debug.LogError("TemplateRate - parameter reqired: onrate");

		UTXmlParser.Attribute	storage		= Tag.FindAttribute("storage");
		if (storage != null)
		{
			mStorage	= TemplateRoot.Instance.FindTemplate <TemplateUtStorage> (storage.Value);
			if(mStorage == null)
				Debug.LogError("TemplateRate - please specify correct parameter: storage");
		}
		else
			Debug.LogError("TemplateRate - parameter reqired: storage");

		UTXmlParser.Attribute	span		= Tag.FindAttribute("span");
		if(span != null)
		{
			TimeSpan span_;
			if(TimeSpan.TryParse(span.Value, out span_))
				mSpan	= span_;
			else
				Debug.LogError("TemplateRate - please specify correct parameter: span");
		}
		mTemplateIdentity	= Root.FindTemplate<TemplateUtIdentity>();
		if(mTemplateIdentity == null)
		{
			Debug.LogError("TemplateRate - TemplateIdentity required!");
		}
			// This is scheduled even when setup has logged errors.
			Invoke("OnRate", FIRST_RATE_SECONDS);
	}

	private void OnRate()
	{
		if(IsRated)
		{
			CancelInvoke("OnRate");
		}
		else
		{
			// On the first check no date is stored, so today is saved and read back as midnight.
			// For example, a check at 14:00 gives a difference of 14 hours, which is below one
			// day, so the prompt waits until the next day.
			if((DateTime.Now - LoadUpdateDate(mStorage)) >= mSpan)
			{
				mOnRate.Execute();
				SaveUpdateDate(mStorage);
			}
			// Each check reschedules itself until the rated flag is set.
			Invoke("OnRate", UPDATE_RATE_SECONDS);
		}
	}

	public bool IsRated
	{
		get
		{
			return mStorage.GetValue(mTemplateIdentity.ProductIdNormalized + ".rate" + ".israted").AsBoolean();
		}
		set
		{
			mStorage.SetValue(mTemplateIdentity.ProductIdNormalized + ".rate" + ".israted", value);
			mStorage.Save();
		}
	}


	private void SaveUpdateDate(IStorage storage)
	{
		var	dt		= DateTime.Now;
		storage.SetValue(mTemplateIdentity.ProductIdNormalized + ".rate" + ".update.year",		dt.Year);
		storage.SetValue(mTemplateIdentity.ProductIdNormalized + ".rate" + ".update.month",	dt.Month);
		storage.SetValue(mTemplateIdentity.ProductIdNormalized + ".rate" + ".update.day",		dt.Day);
		storage.Save();
	}

	/// <summary>
	/// Only year, month and day are stored, so the result is midnight of the saved day and the time
	/// of day is dropped.
	/// </summary>
	private DateTime LoadUpdateDate(IStorage storage)
	{
		if(storage.HasKey(mTemplateIdentity.ProductIdNormalized + ".rate" + ".update.year") == false)
			SaveUpdateDate(storage);
		var	year	= storage.GetValue(mTemplateIdentity.ProductIdNormalized + ".rate" + ".update.year")	.AsInteger();
		var	month	= storage.GetValue(mTemplateIdentity.ProductIdNormalized + ".rate" + ".update.month").AsInteger();
		var	day		= storage.GetValue(mTemplateIdentity.ProductIdNormalized + ".rate" + ".update.day")	.AsInteger();
		return	new DateTime(year, month, day);
	}
}
