/*
 * Loads an XML TextAsset from Resources by name and parses it; Root and Find then read the parsed
 * tag tree.
 */
using UnityEngine;

public class UTConfigurator
{
	public UTConfigurator()
	{
	}

	public UTConfigurator(string fileName)
	{
		Load(fileName);
	}

	public UTXmlParser.Tag Root
	{
		get
		{
			return mXmlParser.Root;
		}
	}

	public void Load( string fileName )
	{
		TextAsset xml = Resources.Load<TextAsset>(fileName);
		mXmlParser.Load(xml.text);
	}

	public UTXmlParser.Tag Find(string tag)
	{
		return mXmlParser.FindTag(tag);
	}

	private UTXmlParser mXmlParser = new UTXmlParser();
}
