// Stand-in for the SimpleJSON plug-in (namespace SimpleJSON): the scripts only create an empty
// JSONClass and never read it.
namespace SimpleJSON
{
	public class JSONClass
	{
	}
}
