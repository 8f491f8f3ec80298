// Stand-in for the NGUI plug-in: the label, grid, sliced sprite and tweens that the scripts use.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

// On its next update, lines its active children up one cell apart.
public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	float cellWidth = 200;

	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		int cell = 0;
		foreach (Transform child in transform.children)
		{
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(cellWidth * cell++, 0, 0);
		}
	}
}

public class UISlicedSprite : MonoBehaviour
{
	public enum Type { Simple, Sliced, Tiled }

	public virtual Type type { get { return Type.Sliced; } }
}

// Goes from 'from' to 'to' over its duration once played, then turns itself off.
public class UITweener : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1;
	float factor, direction = 1;

	public void Reset()
	{
		factor = 0;
		Sample(from);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		enabled = true;
	}

	void Update()
	{
		factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
		Sample(Vector3.Lerp(from, to, factor));
		if (factor == (direction > 0 ? 1 : 0))
			enabled = false;
	}

	protected virtual void Sample(Vector3 value)
	{
	}
}

public class TweenPosition : UITweener
{
	protected override void Sample(Vector3 value)
	{
		transform.localPosition = value;
	}
}

public class TweenScale : UITweener
{
	protected override void Sample(Vector3 value)
	{
		transform.localScale = value;
	}
}
