using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Run route
//-------------------------------------
public class ExpressionCommandRouteRun : ExpressionCommand
{
	/// <summary>
	/// The first route found is cached, so later calls with another name still run the first route.
	/// </summary>
	private TemplateRoute mRoute;
	public ExpressionCommandRouteRun ()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			// Expects exactly one argument, the route name.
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
		if (mRoute == null)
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
