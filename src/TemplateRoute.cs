/*
 * Turns each attribute of its tag into a named route whose value is an expression, except the
 * "name" and "storage" attributes. The selected route's name is saved in a storage template under
 * a key built from the object's name. It is restored at setup and run on demand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TemplateRoute : TemplateBase
{
	private class Route
	{
		public string		Name;
		public string		Data;
		public IExpression	Expression;
	}

	private TemplateUtStorage					mStorage;

	private Dictionary<string, Route>			mRoutes		= new Dictionary<string, Route>();
	private Route								mCurrent;

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		Debug.Log("IT IS START OF TemplateRoute __________");

		UTXmlParser.Attribute	storage		= Tag.FindAttribute("storage");
		if (storage != null)
		{
			mStorage	= TemplateRoot.Instance.FindTemplate <TemplateUtStorage> (storage.Value);
			if(mStorage == null)
				Debug.LogError("TemplateRoute - please specify correct parameter: storage");
		}
		else
			Debug.LogError("TemplateRoute - parameter reqired: storage");
		var	routes		=	ExtractRoutes(tag);
		// These two attributes configure the template itself, so they are not routes.
		routes.RemoveAll(r => r.Name == "name");
		routes.RemoveAll(r => r.Name == "storage");
		GenerateExpressions(routes);
		mRoutes			= GenerateDictionary(routes);
		SetCurrent(routes, mRoutes);
	}
	
	public void Set(string name)
	{
		// On an unknown name, TryGetValue sets mCurrent to null, so a later Run logs an error
		// instead of running a route.
		if(!mRoutes.TryGetValue(name, out mCurrent))
		{
			Debug.LogErrorFormat("TemplateRoute.Set - route is not available: {0}", name);
		}
		else
			mStorage.SetValue(StorageName, name);
	}

	public void Run()
	{
		if(mCurrent != null)
			mCurrent.Expression.Execute();
		else Debug.LogErrorFormat("TemplateRoute.Run - current route not available: {0}", name);
	}


	private Route Current
	{
		get { return mCurrent; }
	}
	private string StorageName
	{
		// For example, an object named Main gives the key "Route.Main".
		get { return string.Join(".", new string[] {"Route", gameObject.name}); }
	}


	private List<Route> ExtractRoutes(UTXmlParser.Tag tag)
	{
		var	routes	= new List<Route>();
		foreach(var attribute in tag.Attributes)
			routes.Add(new Route{Name = attribute.Name, Data = attribute.Value});
		return	routes;
	}

	private List<Route> GenerateExpressions(List<Route> routes)
	{
		foreach(var route in routes)
			route.Expression = Expression.Create(this, route.Data);
		return	routes;
	}

	private Dictionary<string, Route> GenerateDictionary(List<Route> routes)
	{
		var	dictionary	= new Dictionary<string, Route>();
		foreach(var route in routes)
			dictionary.Add(route.Name, route);
		return	dictionary;
	}

	private void SetCurrent(List<Route> routes, Dictionary<string, Route> routesDictionary)
	{
		// With nothing stored, the first remaining attribute becomes current; First throws if
		// there is none.
		if(mStorage.HasKey(StorageName))
		{
			var	routeName	= (string) mStorage.GetValue(StorageName);
			if(!routesDictionary.TryGetValue(routeName, out mCurrent))
			{
				Debug.LogError("TemplateRoute.SetCurrent - not possible to set current route;");
			}
		}
		else
			mCurrent	= routes.First();
	}
}
