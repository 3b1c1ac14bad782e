/*
 * Entry template: on Start it records itself as the shared instance, parses the Configuration XML,
 * and then builds, sets up and starts the child templates in that order.
 */
using UnityEngine;
using System;

public class TemplateRoot : TemplateBase
{
    public TextAsset Configuration;

    private static TemplateBase mInstance;

	private void Start()
	{
        byte a1 = System.Convert.ToByte(121);
        byte a2 = System.Convert.ToByte(76);
        short result = (short)((int)a1 << 8 | (int)a2);
        Debug.Log("result = " + result);
        Debug.Log("b == " + ((int)a1 << 8));
        Debug.Log("Result byte" + (a1 << 8 | a2));
        Debug.Log("IT IS START OF TEMPLATE__________");
		// Set before the children are built so that their setup can reach Instance.
		mInstance	= this;
		var parser	= new UTXmlParser();
		parser.Load(Configuration.text);
		BuildChildren(parser.Root);
		SetupChildren();
		StartChildren();
	}

    public static TemplateBase Instance
    {
        get { return mInstance; }
    }
}
