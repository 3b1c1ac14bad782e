/*
 * Compiles the optional "onstart" expression from its tag during setup and executes it once in
 * OnStart. Without that attribute mOnStart stays null and starting does nothing.
 */
using System;
using System.IO;
using org.unixtimestamp;
using UnityEngine;

public class TemplateUtTrigger : TemplateBase
{
    IExpression                     mOnStart;

    public TemplateUtTrigger()
    {
    }

    public override void OnSetup( UTXmlParser.Tag tag )
    {
        UnityEngine.Debug.Log ("IT IS START OF TemplateUtTrigger __________");

        UTXmlParser.Attribute onstart = tag.FindAttribute( "onstart" );
        if ( onstart != null )
        {
            mOnStart = Expression.Create( this, onstart.Value );
        }
    }

    public override void OnStart()
    {
        if ( mOnStart != null )
        {
            mOnStart.Execute();
        }
    }
}
