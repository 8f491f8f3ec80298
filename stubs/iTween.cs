// Stand-in for the iTween plug-in: the path drawing that the scripts use.
using UnityEngine;

public class iTween
{
	public static void DrawLine(Transform[] line, Color color)
	{
		Gizmos.color = color;
		for (int i = 0; i < line.Length - 1; i++)
		{
			Gizmos.DrawLine(line[i].position, line[i + 1].position);
		}
	}
}
