using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyrotor;

/// <summary>
/// Runs the agencies' per-turn methods, found by name: coroutines taking the state's name and
/// their own, whose names start with one of the given prefixes.
/// </summary>
public static class AgencyTurnMethods
{
	public static IEnumerator Run(Game game, string context, params string[] prefixes)
	{
		foreach (Empire empire in game.Empires)
		{
			foreach (Cyrotor.Unity.Game.Agency agency in empire.Agencies)
			{
				foreach (MethodInfo method in AgencyTurnMethods.Find(agency.GetType(), prefixes))
				{
					yield return (IEnumerator)method.Invoke(agency, new object[] { context, method.Name });
				}
			}
		}
	}

	/// <summary>
	/// The per-turn methods of an agency type and its bases, in declaration order.
	/// </summary>
	public static IEnumerable<MethodInfo> Find(System.Type agencyType, params string[] prefixes)
	{
		for (System.Type type = agencyType; type != null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (prefixes.Any((string prefix) => method.Name.StartsWith(prefix, System.StringComparison.Ordinal)) && method.ReturnType == typeof(IEnumerator) && parameters.Length == 2 && parameters.All((ParameterInfo parameter) => parameter.ParameterType == typeof(string)))
				{
					yield return method;
				}
			}
		}
	}
}
