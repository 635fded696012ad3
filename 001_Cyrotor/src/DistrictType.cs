/// <summary>
/// Names five district kinds; Center is value 0 and so the default.
/// </summary>
public enum DistrictType
{
	Center,
	Exploitation,
	Extension,
	Improvement,
	Camp
}
