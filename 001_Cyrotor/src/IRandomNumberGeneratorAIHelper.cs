/*
 * Declares float and int Range overloads, each taking a minimum and a maximum.
 */
using Cyrotor.Unity.Framework;

public interface IRandomNumberGeneratorAIHelper : IService
{
	float Range(float min, float max);

	int Range(int min, int max);
}
