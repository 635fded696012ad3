/*
 * Declares a provider of parent simulation descriptor references together with a default class
 * name.
 */
using System.Collections.Generic;
using Cyrotor;

public interface IParentDescriptorProvider
{
	StaticString DefaultClass
	{
		get;
	}

	IEnumerable<ParentSimulationDescriptorReference> GetParentDescriptors();
}
