/*
 * Prerequisite met when a simulation object matches a path. The path is built from a base path and
 * a descriptor reference. The base path is the class default unless an override was given. The
 * path is built only when the descriptor text is assigned.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Cyrotor.Unity.Simulation.Advanced;
using Cyrotor.Xml.Serialization;

public class TechnologyPrerequisite : Cyrotor.Unity.Simulation.Advanced.Prerequisite
{
	private Cyrotor.Unity.Simulation.SimulationPath simulationPath;

	private Cyrotor.StaticString defaultSimulationPath = ".../EmpireTypeMajor/ClassResearch";

	[XmlIgnore]
	public Cyrotor.StaticString OverrideSimulationPath
	{
		get;
		set;
	}

	public Cyrotor.StaticString SimulationDescriptorReference
	{
		get;
		private set;
	}

	[XmlAttribute("OverrideSimulationPath")]
	public string XmlSerializableOverrideSimulationPath
	{
		get
		{
			// A missing override is written back to XML as an empty attribute.
			if (OverrideSimulationPath == null)
			{
				return string.Empty;
			}

			StringBuilder localStringBuilder = new StringBuilder();
			localStringBuilder.Append(OverrideSimulationPath);
			return localStringBuilder.ToString();
		}
		set
		{
			Cyrotor.StaticString result = value;
			this.OverrideSimulationPath = result;
		}
	}

	[XmlText]
	public string XmlSimulationDescriptorReference
	{
		get
		{
			if (SimulationDescriptorReference == null)
			{
				return string.Empty;
			}

			return SimulationDescriptorReference.ToString();
		}
		set
		{
			// The override must already be set when this runs; changing OverrideSimulationPath
			// afterwards does not rebuild the path. With descriptor "X" and no override, the path
			// text becomes ".../EmpireTypeMajor/ClassResearch,X".
			Cyrotor.StaticString value2 = defaultSimulationPath;
			if (this.OverrideSimulationPath != null && !string.IsNullOrEmpty(this.OverrideSimulationPath))
			{
				value2 = this.OverrideSimulationPath;
			}

			SimulationDescriptorReference = value;
			this.simulationPath = new Cyrotor.Unity.Simulation.SimulationPath(string.Format("{0},{1}", value2, value));
		}
	}

	public TechnologyPrerequisite()
	{
	}

	public override bool Check(Cyrotor.Unity.Simulation.SimulationObject simulationObject)
	{
		if (simulationObject == null)
		{
			throw new ArgumentNullException("simulationObject");
		}
		// A prerequisite whose text was never assigned is logged and counts as met, and Inverted
		// does not apply.
		if (this.simulationPath == null)
		{
			Cyrotor.Diagnostics.LogError("Invalid technology prerequisite.");
			return true;
		}

		var result = this.simulationPath.IsSimulationObjectValid(simulationObject);

		if (base.Inverted)
		{
			return !result;
		}

		return result;
	}

	public override bool Check(InterpreterContext context)
	{
		if (context == null)
		{
			throw new ArgumentNullException("context");
		}

		// Inversion happens inside the other overload, so it is applied exactly once; a context
		// with no simulation object throws there.
		var result = Check(context.SimulationObject);

		return result;
	}

	public override string ToString()
	{
		if (this.simulationPath == null)
		{
			return "Empty prerequisite";
		}

		return this.simulationPath.ToString();
	}
}
