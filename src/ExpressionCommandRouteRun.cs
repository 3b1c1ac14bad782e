/*
 * Runs the route template named by its single argument. Other counts log an error, as does a name
 * for which no route is found.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Run route
//-------------------------------------
public class ExpressionCommandRouteRun : ExpressionCommand
{
	/// <summary>
	/// The route found is cached until a call names another route.
	/// </summary>
	private TemplateRoute mRoute;
	public ExpressionCommandRouteRun ()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			case 1:
				RouteRun(input.ElementAt(0).ValueAsString);
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandRouteRun '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void RouteRun(string name)
	{
		// A lookup happens when nothing is cached or the name differs. Running "menu" then "game"
		// does two lookups; running "menu" twice does one.
		if (mRoute == null || mRoute.name != name)
		{
			mRoute = TemplateRoot.Instance.FindTemplate<TemplateRoute>(name);
		}

		if (mRoute != null)
		{
			mRoute.Run();
		}
		else
		{
			UnityEngine.Debug.LogError(string.Format("ExpressionCommandRouteRun '{0}' can't find TemlateRoute: {1}", gameObject.name, name));
		}
	}
}
