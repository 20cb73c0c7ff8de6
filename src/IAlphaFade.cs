using UnityEngine;

/// <summary>
/// The colour SMAlphaFade fades.
/// </summary>
public interface IAlphaFade
{
	Color getColor();
	void setColor(Color color);
}
