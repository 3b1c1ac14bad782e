/*
 * Applies an attribute to a named route template. It takes exactly two string arguments, the route
 * name and the attribute. The route is cached by name, and an error is logged if it cannot be
 * found or the argument count is not two.
 */
using System.Collections.Generic;
using System.Linq;

//--------------------------------------
// Set route attribute
//-------------------------------------
public class ExpressionCommandRouteSet : ExpressionCommand
{
	/// <summary>
	/// The route found is cached until a call names another route.
	/// </summary>
	private TemplateRoute mRoute;

	public ExpressionCommandRouteSet ()
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		switch (input.Count())
		{
			case 2:
				RouteSet(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
				break;
			default:
				UnityEngine.Debug.LogError(string.Format("ExpressionCommandRouteSet '{0}' has incorrect parameters", name));
				break;
		}
	}

	public void RouteSet(string name, string attribute)
	{
		// The route is searched again whenever the requested name differs from the cached route's
		// name, so alternating names means a lookup on each call.
		if (mRoute == null || mRoute.name != name)
		{
			mRoute = TemplateRoot.Instance.FindTemplate<TemplateRoute>(name);
		}

		if (mRoute != null)
		{
			mRoute.Set(attribute);
		}
		else
		{
			// The message uses the game object's name to identify the command.
			UnityEngine.Debug.LogError(string.Format("ExpressionCommandRouteSet '{0}' can't find TemlateRoute: {1}", gameObject.name, name));
		}
	}
}
