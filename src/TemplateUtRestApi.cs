/*
 * Runs web requests as coroutines on the most recently set-up instance of this template, which the
 * static Request and DownloadImage need before they are called. Request passes the response text
 * to its callback. DownloadImage passes the downloaded texture unless the body starts with an HTML
 * doctype.
 */
using UnityEngine;
using System.Collections;

public class TemplateUtRestApi : TemplateBase
{
    private static TemplateUtRestApi instance;

    public override void OnSetup( UTXmlParser.Tag tag )
    {
        base.OnSetup(tag);
        // Each setup overwrites the static instance, so the last one wins.
        TemplateUtRestApi.instance = this;
    }

    public static void Request( string request, System.Action<string> onResponse )
    {
        if( TemplateUtRestApi.instance != null )
            instance.StartCoroutine( TemplateUtRestApi.RequestEnumerator( request, onResponse ) );
        else
            Debug.LogError( "Set in config  ut.restApi before u call ut.more.games or ut.storage = Storage.Balance" );

    }

    private static IEnumerator RequestEnumerator( string request, System.Action<string> onResponse )
    {
        using( WWW www = new WWW( request ) )
        {
            yield return www;
            onResponse.Invoke( www.text );
        }
    }

    public static void DownloadImage(string url, System.Action<Texture2D> onTextureDownload)
    {
        if( TemplateUtRestApi.instance != null )
            instance.StartCoroutine(DownloadingImage(url, onTextureDownload));
        else
            Debug.LogError( "Set in config  ut.restApi before u call ut.more.games or ut.storage = Storage.Balance" );
    }

    private static IEnumerator DownloadingImage(string url, System.Action<Texture2D> onTextureDownload)
    {
        using(WWW www = new WWW(url))
        {
            yield return www;
            Debug.Log(www.text);
            // For an HTML page the callback is never called, so waiters such as GameInfo.GetImage
            // callbacks are not notified.
            if(!www.text.StartsWith("<!DOCTYPE html>") && !www.text.StartsWith("<!DOCTYPE HTML"))
            onTextureDownload(www.texture);
        }
    }
}
