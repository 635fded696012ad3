/*
 * Service that hands out new AI entity GUIDs as unsigned 64-bit numbers.
 */
using Cyrotor;
using Cyrotor.Unity.Framework;

public interface IAIEntityGUIDAIHelper : IService
{
	ulong GenerateAIEntityGUID();
}
