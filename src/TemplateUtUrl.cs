/*
 * Holds link targets read from the tag and opens one in the system browser on request. Each
 * attribute is optional and leaves its field as an empty string when absent.
 */
using System;
using System.Linq;
using org.unixtimestamp;
using UnityEngine;

public class TemplateUtUrl : TemplateBase
{
    private string        mURLDefault      = string.Empty;
    private string        mURLPlayMarket   = string.Empty;
    private string        mURLGameCenter   = string.Empty;

    public TemplateUtUrl()
    {
    }
    
    public override void OnSetup( UTXmlParser.Tag tag )
    {
        UnityEngine.Debug.Log ("IT IS START OF TemplateUtUrl __________");

        UTXmlParser.Attribute def = tag.FindAttribute( "default" );
        if ( def != null )
        {
            mURLDefault = def.Value;
        }

        UTXmlParser.Attribute playmarket = tag.FindAttribute( "playmarket" );
        if ( playmarket != null )
        {
            mURLPlayMarket = playmarket.Value;
        }

        UTXmlParser.Attribute gamecenter = tag.FindAttribute( "gamecenter" );
        if ( gamecenter != null )
        {
            mURLGameCenter = gamecenter.Value;
        }
    }

    public void ShowBrowser()
    {
        // Any() is true for a non-empty string, so the "playmarket" link is preferred and
        // "default" is used only when that link is empty.
        if ( mURLPlayMarket.Any() == true )
        {
            Application.OpenURL( mURLPlayMarket );
        }
        else
        {
            Application.OpenURL( mURLDefault );
        }
    }
}
