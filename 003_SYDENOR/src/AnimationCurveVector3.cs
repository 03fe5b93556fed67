/*
 * Animates a Vector3 by keeping one Unity AnimationCurve per axis and applying every key edit,
 * wrap mode and tangent change to all three together. Vector3KeyFrame bundles the three per-axis
 * keyframes with their combined value. The indexer rebuilds one from the same index of each curve,
 * and Evaluate samples all three at one time into a Vector3. AddKey and MoveKey report the x
 * curve's index, so the three curves are expected to keep their keys at the same times.
 */
using UnityEngine;

/// <summary>
/// Holds three per-axis keyframes plus keyValue, the Vector3 of their values; the private setters
/// leave only the constructors to fill it.
/// </summary>
public struct Vector3KeyFrame
{
	/// <summary>
	/// Keeps the keyframes as given, so the three axes may carry different times and tangents.
	/// </summary>
	public Vector3KeyFrame(Keyframe keyFrameX, Keyframe keyFrameY, Keyframe keyFrameZ)
	{
		// Assigning a default struct first gives every auto-property backing field a value, which
		// C# requires before a struct constructor may call the property setters.
		this = new Vector3KeyFrame ();
		this.keyFrameX 	= keyFrameX;
		this.keyFrameY	= keyFrameY;
		this.keyFrameZ 	= keyFrameZ;

		this.keyValue = new Vector3 (keyFrameX.value, keyFrameY.value, keyFrameZ.value);
	}

	public Vector3KeyFrame(float time, Vector3 value)
	{
		this = new Vector3KeyFrame ();
		this.keyFrameX 	= new Keyframe(time, value.x);
		this.keyFrameY	= new Keyframe(time, value.y);
		this.keyFrameZ 	= new Keyframe(time, value.z);

		this.keyValue = new Vector3 (keyFrameX.value, keyFrameY.value, keyFrameZ.value);
	}

	/// <summary>
	/// The one in and out tangent pair is copied to all three axes.
	/// </summary>
	public Vector3KeyFrame(float time, Vector3 value, float inTangent, float outTangent)
	{
		this = new Vector3KeyFrame ();
		this.keyFrameX 	= new Keyframe(time, value.x, inTangent, outTangent);
		this.keyFrameY	= new Keyframe(time, value.y, inTangent, outTangent);
		this.keyFrameZ 	= new Keyframe(time, value.z, inTangent, outTangent);

		this.keyValue = new Vector3 (keyFrameX.value, keyFrameY.value, keyFrameZ.value);
	}

	public Keyframe keyFrameX{
		get; 
		private set;
	}

	public Keyframe keyFrameY{
		get; 
		private set;
	}

	public Keyframe keyFrameZ{
		get; 
		private set;
	}

	public Vector3 keyValue{
		get;
		private set;
	}
}

public class AnimationCurveVector3 
{
	private AnimationCurve curveX;
	private AnimationCurve curveY;
	private AnimationCurve curveZ;

	public AnimationCurveVector3()
	{
		this.curveX = new AnimationCurve ();
		this.curveY = new AnimationCurve ();
		this.curveZ = new AnimationCurve ();
	}

	private AnimationCurveVector3(AnimationCurve x, AnimationCurve y, AnimationCurve z)
	{
		this.curveX = x;
		this.curveY = y;
		this.curveZ = z;
	}

	/// <summary>
	/// Splits each combined key into its axis keys, so key i of every curve comes from keys[i]; an
	/// empty array gives three empty curves.
	/// </summary>
	public AnimationCurveVector3(params Vector3KeyFrame[] keys)
	{
		Keyframe[] keysX = new Keyframe[keys.Length];
		Keyframe[] keysY = new Keyframe[keys.Length];
		Keyframe[] keysZ = new Keyframe[keys.Length];
		for (int i = 0; i < keys.Length; i++) {
			keysX[i] = keys[i].keyFrameX;
			keysY[i] = keys[i].keyFrameY;
			keysZ[i] = keys[i].keyFrameZ;
		}
		this.curveX = new AnimationCurve(keysX);
		this.curveY = new AnimationCurve(keysY);
		this.curveZ = new AnimationCurve(keysZ);
	}

	~AnimationCurveVector3()
	{
	}

	public Vector3KeyFrame this[int index]
	{
		get { 
			Keyframe x = this.curveX [index];
			Keyframe y = this.curveY [index];
			Keyframe z = this.curveZ [index];

			return new Vector3KeyFrame (x, y, z);
		}
	}

	/// <summary>
	/// Counts the x curve's keys, which equals the other counts while keys are changed only through
	/// this class.
	/// </summary>
	public int length
	{
		get{
			return this.curveX.length;
		}
	}

	/// <summary>
	/// 루프처리를 위한 마지막 노드 뒤를 제어
	/// </summary>
	/// <value>The post wrap mode.</value>
	public WrapMode postWrapMode
	{
		set{
			this.curveX.postWrapMode = value;
			this.curveY.postWrapMode = value;
			this.curveZ.postWrapMode = value;
		}
		get{
			// The setter writes all three curves, so the x curve's mode stands for them all.
			return this.curveX.postWrapMode;
		}
	}

	/// <summary>
	/// 루프처리를 위한 첫 노드 앞 제어. 라인렌더처럼 루프시킬때는 둘다 같은값을..
	/// </summary>
	/// <value>The pre wrap mode.</value>
	public WrapMode preWrapMode
	{
		set{
			this.curveX.preWrapMode = value;
			this.curveY.preWrapMode = value;
			this.curveZ.preWrapMode = value;
		}
		get{
			return this.curveX.preWrapMode;
		}
	}

	public static AnimationCurveVector3 EaseInOut(float timeStart, Vector3 valueStart, float timeEnd, Vector3 valueEnd)
	{
		AnimationCurve curveX = AnimationCurve.EaseInOut(timeStart, valueStart.x, timeEnd, valueEnd.x);
		AnimationCurve curveY = AnimationCurve.EaseInOut(timeStart, valueStart.y, timeEnd, valueEnd.y);
		AnimationCurve curveZ = AnimationCurve.EaseInOut(timeStart, valueStart.z, timeEnd, valueEnd.z);
		return new AnimationCurveVector3(curveX, curveY, curveZ);
	}

	public static AnimationCurveVector3 Linear(float timeStart, Vector3 valueStart, float timeEnd, Vector3 valueEnd)
	{
		AnimationCurve curveX = AnimationCurve.Linear (timeStart, valueStart.x, timeEnd, valueEnd.x);
		AnimationCurve curveY = AnimationCurve.Linear (timeStart, valueStart.y, timeEnd, valueEnd.y);
		AnimationCurve curveZ = AnimationCurve.Linear (timeStart, valueStart.z, timeEnd, valueEnd.z);
		return new AnimationCurveVector3(curveX, curveY, curveZ);
	}

    /// <summary>
    /// Returns the index the x curve chose; the y and z keys land at the same index only if their
    /// times match the x key's time.
    /// </summary>
    public int AddKey(Vector3KeyFrame key)
	{
		int ret = this.curveX.AddKey (key.keyFrameX);
		this.curveY.AddKey (key.keyFrameY);
		this.curveZ.AddKey (key.keyFrameZ);
		return ret;
	}

	public int AddKey(float time, Vector3 value)
	{
		int ret = this.curveX.AddKey (time, value.x);
		this.curveY.AddKey (time, value.y);
		this.curveZ.AddKey (time, value.z);
		return ret;
	}

	/// <summary>
	/// Each axis is evaluated on its own, so a time outside the keys follows each curve's wrap
	/// modes.
	/// </summary>
	public Vector3 Evaluate(float time)
	{
		return new Vector3 () {
			x = this.curveX.Evaluate(time),
			y = this.curveY.Evaluate(time),
			z = this.curveZ.Evaluate(time)
		};
	}

    /// <summary>
    /// MoveKey can reorder keys by time; the returned index is the x key's new position.
    /// </summary>
    public int MoveKey(int index, Vector3KeyFrame key)
	{
		int ret = this.curveX.MoveKey (index, key.keyFrameX);
		this.curveY.MoveKey (index, key.keyFrameY);
		this.curveZ.MoveKey (index, key.keyFrameZ);
		return ret;
	}

	public void RemoveKey(int index)
	{
		this.curveX.RemoveKey (index);
		this.curveY.RemoveKey (index);
		this.curveZ.RemoveKey (index);
	}

	public void SmoothTangents(int index, float weight)
	{
		this.curveX.SmoothTangents (index, weight);
		this.curveY.SmoothTangents (index, weight);
		this.curveZ.SmoothTangents (index, weight);
	}
}
