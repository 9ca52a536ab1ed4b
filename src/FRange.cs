/// <summary>
/// Plain pair of floats for a minimum and a maximum; nothing checks that min does not exceed max.
/// </summary>
class FRange
{
	public float min;
	public float max;

	public FRange(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}
