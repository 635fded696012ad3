/*
 * A custom attribute whose only data is a settable Author string.
 */
using System;

public class ToutePourriteAttribute : Attribute
{
	public string Author { get; set; }
}
