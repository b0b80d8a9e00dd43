using System;
using UnityEngine;

/// <summary>
/// Builds crowds of Go instances in formations. Most spawners return {startZ, endZ}, where endZ
/// includes a trailing gap so that the next formation can start there.
/// </summary>
public class DynamicSpawn : MonoBehaviour
{
	private void Awake()
	{
		// Go is static, so the spawners only work after an instance of this class has run Awake.
		DynamicSpawn.Go = this.go;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public static GameObject SpawnSingle(Transform parent, Vector3 position, int size)
	{
		// The size is clamped to the range 5..10 here, unlike the other spawners.
		size = Mathf.Clamp(size, 5, 10);
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, position, Quaternion.identity, parent);
		gameObject.transform.localScale = new Vector3((float)size, (float)size, (float)size);
		return gameObject;
	}

	/// <summary>
	/// A column of row people spaced 4 apart in Z, copied into further columns that alternate
	/// sides. For example, with column = 5 the X offsets are 0, +4.5, -4.5, +9, -9.
	/// </summary>
	public static float[] SpawnMatrix(Transform original, float localOffsetZ, int row, int column, int size)
	{
		int num = 1;
		float d = 4.5f;
		float num2 = 4f;
		Transform transform = new GameObject("Matrix").transform;
		transform.tag = "Formation";
		transform.SetParent(original, false);
		Transform transform2 = new GameObject("subParent").transform;
		for (int i = 0; i < column; i++)
		{
			if (i == 0)
			{
				for (int j = 0; j < row; j++)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(0f, 0f, localOffsetZ + num2 * (float)j), Quaternion.identity, transform2);
					gameObject.transform.localScale = new Vector3((float)size, (float)size, (float)size);
				}
				// subParent is reparented only after its children exist, so every later column is
				// cloned from a finished column.
				transform2.transform.SetParent(transform, false);
			}
			else
			{
				Vector3 position = transform.position + (float)(Mathf.CeilToInt((float)i / 2f) * num) * new Vector3(d, 0f, 0f);
				UnityEngine.Object.Instantiate<GameObject>(transform2.gameObject, position, Quaternion.identity, transform);
				// Flipping the sign after each clone makes the columns alternate right and left.
				// CeilToInt(i/2) makes each distance repeat once.
				num *= -1;
			}
		}
		return new float[]
		{
			localOffsetZ,
			localOffsetZ + num2 * (float)(row - 1) + 12f
		};
	}

	/// <summary>
	/// Places count people every 3 units in Z, with X following sin(z) scaled by 13.5/k. Unless
	/// isMirror is set, the side alternates on every step.
	/// </summary>
	public static float[] SpawnSpiral(Transform original, float localOffsetZ, float k, int count, bool isMirror, int size)
	{
		float d = 3f;
		float d2 = 27f;
		Transform transform = new GameObject("Spiral").transform;
		transform.tag = "Formation";
		transform.SetParent(original, false);
		float num = localOffsetZ;
		// Z is passed to Sin directly as radians, so X depends on the absolute offset and not only
		// on the index.
		float x = Mathf.Sin(num) * d2 / 2f / k;
		for (int i = 0; i < count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(x, 0f, num), Quaternion.identity, transform);
			gameObject.transform.localScale = new Vector3((float)size, (float)size, (float)size);
			num = (num += d);
			if (!isMirror)
			{
				x = Mathf.Sin(num) * d2 / 2f * (float)((i % 2 == 0) ? -1 : 1) / k;
			}
			else
			{
				x = Mathf.Sin(num) * d2 / 2f / k;
			}
		}
		return new float[]
		{
			localOffsetZ,
			localOffsetZ + d * (float)(count - 1) + 12f
		};
	}

	/// <summary>
	/// A diagonal line from X to -X across count people, mirrored by L_or_R. An n of 2 or 3 adds
	/// parallel lines shifted 2.5 units in X.
	/// </summary>
	public static float[] SpawnBiasLine(Transform original, float localOffsetZ, int X, int count, int size, int n, bool isBreak, int L_or_R = 1)
	{
		float d = (float)(isBreak ? 10 : 12);
		Transform transform = new GameObject("BiasLine").transform;
		transform.tag = "Formation";
		transform.SetParent(original, false);
		for (int i = 0; i < count; i++)
		{
			// The step is 2X/(count-1). For example, X = 6 and count = 4 give x = 6, 2, -2, -6. A
			// count of 1 divides by zero.
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(((float)X - (float)i * (2f * (float)X / ((float)count - 1f))) * (float)L_or_R, 0f, localOffsetZ + (float)i * d), Quaternion.identity, transform);
			gameObject.transform.localScale = new Vector3((float)size, (float)size, (float)size);
		}
		if (n >= 2)
		{
			for (int j = 0; j < count; j++)
			{
				GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(((float)X - (float)j * (2f * (float)X / ((float)count - 1f))) * (float)L_or_R + 2.5f, 0f, localOffsetZ + (float)j * d), Quaternion.identity, transform);
				gameObject2.transform.localScale = new Vector3((float)size, (float)size, (float)size);
			}
		}
		if (n >= 3)
		{
			for (int k = 0; k < count; k++)
			{
				GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(((float)X - (float)k * (2f * (float)X / ((float)count - 1f))) * (float)L_or_R - 2.5f, 0f, localOffsetZ + (float)k * d), Quaternion.identity, transform);
				gameObject3.transform.localScale = new Vector3((float)size, (float)size, (float)size);
			}
		}
		return new float[]
		{
			localOffsetZ,
			localOffsetZ + d * (float)(count - 1) + (float)(isBreak ? 20 : 12)
		};
	}

	/// <summary>
	/// Four diagonals that alternate direction, chained end to start. The value 5 passed here
	/// always gives triple-width lines, and the n parameter is not read.
	/// </summary>
	public static float[] SpawnBiasLine_n(Transform original, float localOffsetZ, int X, int subCount, int size, int n = 1)
	{
		float[] array = DynamicSpawn.SpawnBiasLine(original, localOffsetZ, X, subCount, size, 5, false, 1);
		float[] array2 = DynamicSpawn.SpawnBiasLine(original, array[1], X, subCount, size, 5, false, -1);
		float[] array3 = DynamicSpawn.SpawnBiasLine(original, array2[1], X, subCount, size, 5, false, 1);
		float[] array4 = DynamicSpawn.SpawnBiasLine(original, array3[1], X, subCount, size, 5, false, -1);
		return new float[]
		{
			localOffsetZ,
			array4[1]
		};
	}

	/// <summary>
	/// Like SpawnBiasLine_n, but with the width and break spacing passed in by the caller.
	/// </summary>
	public static float[] SpawnBiasLine_nx4(Transform original, float localOffsetZ, int X, int n, int SubCount, bool isBreak, int size)
	{
		float[] array = DynamicSpawn.SpawnBiasLine(original, localOffsetZ, X, SubCount, size, n, isBreak, 1);
		float[] array2 = DynamicSpawn.SpawnBiasLine(original, array[1], X, SubCount, size, n, isBreak, -1);
		float[] array3 = DynamicSpawn.SpawnBiasLine(original, array2[1], X, SubCount, size, n, isBreak, 1);
		float[] array4 = DynamicSpawn.SpawnBiasLine(original, array3[1], X, SubCount, size, n, isBreak, -1);
		return new float[]
		{
			localOffsetZ,
			array4[1]
		};
	}

	/// <summary>
	/// Places count people in one lane at fixed X, 10 units apart, followed by a 20-unit gap.
	/// </summary>
	public static float[] SpawnStraightLine(Transform original, float localOffsetZ, float X, int count, int size)
	{
		int num = 10;
		Transform transform = new GameObject("Straight").transform;
		transform.tag = "Formation";
		transform.SetParent(original, false);
		for (int i = 0; i < count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(X, 0f, localOffsetZ + (float)(i * num)), Quaternion.identity, transform);
			gameObject.transform.localScale = new Vector3((float)size, (float)size, (float)size);
		}
		return new float[]
		{
			localOffsetZ,
			localOffsetZ + (float)(num * (count - 1)) + 20f
		};
	}

	/// <summary>
	/// Parallel lanes at X, X+2.5 and that share one start. The end is taken from the first
	/// lane, since all lanes have the same length.
	/// </summary>
	public static float[] SpawnStraightLine_nx1(Transform original, float localOffsetZ, int X, int n, int Subcount, int size)
	{
		float[] array = DynamicSpawn.SpawnStraightLine(original, localOffsetZ, (float)X, Subcount, size);
		if (n >= 2)
		{
			DynamicSpawn.SpawnStraightLine(original, localOffsetZ, (float)X + 2.5f, Subcount, size);
		}
		if (n >= 3)
		{
			DynamicSpawn.SpawnStraightLine(original, localOffsetZ, (float)X - 2.5f, Subcount, size);
		}
		return new float[]
		{
			localOffsetZ,
			array[1]
		};
	}

	/// <summary>
	/// Four lanes that alternate between X and -X, each starting where the previous one ends, with
	/// an extra 20 units after the last.
	/// </summary>
	public static float[] SpawnStraightLine_1x4(Transform original, float localOffsetZ, int X, int Subcount, int size)
	{
		float[] array = DynamicSpawn.SpawnStraightLine(original, localOffsetZ, (float)X, Subcount, size);
		float[] array2 = DynamicSpawn.SpawnStraightLine(original, array[1], (float)(-(float)X), Subcount, size);
		float[] array3 = DynamicSpawn.SpawnStraightLine(original, array2[1], (float)X, Subcount, size);
		float[] array4 = DynamicSpawn.SpawnStraightLine(original, array3[1], (float)(-(float)X), Subcount, size);
		return new float[]
		{
			localOffsetZ,
			array4[1] + 20f
		};
	}

	public static float[] SpawnStraightLine_2x4(Transform original, float localOffsetZ, int X, int Subcount, int size)
	{
		float[] array = DynamicSpawn.SpawnStraightLine_nx1(original, localOffsetZ, X, 2, Subcount, size);
		float[] array2 = DynamicSpawn.SpawnStraightLine_nx1(original, array[1], -X, 2, Subcount, size);
		float[] array3 = DynamicSpawn.SpawnStraightLine_nx1(original, array2[1], X, 2, Subcount, size);
		float[] array4 = DynamicSpawn.SpawnStraightLine_nx1(original, array3[1], -X, 2, Subcount, size);
		return new float[]
		{
			localOffsetZ,
			array4[1] + 20f
		};
	}

	/// <summary>
	/// Three lanes in sequence at x = -10, 0 and 10.
	/// </summary>
	public static float[] Spawn3Interval(Transform original, float localOffsetZ, int Subcount, int size)
	{
		float[] array = DynamicSpawn.SpawnStraightLine(original, localOffsetZ, -10f, Subcount, size);
		float[] array2 = DynamicSpawn.SpawnStraightLine(original, array[1], 0f, Subcount, size);
		float[] array3 = DynamicSpawn.SpawnStraightLine(original, array2[1], 10f, Subcount, size);
		return new float[]
		{
			localOffsetZ,
			array3[1] + 12f
		};
	}

	/// <summary>
	/// Scatters count people with random X in -11..11. Z is spread in steps of 170/count from a
	/// random base, and values above 220 wrap back to 50 or more.
	/// </summary>
	public static void SpawnRandom(Transform original, int count)
	{
		int randomize_z = UnityEngine.Random.Range(30, 220);
		for (int i = 0; i < count; i++)
		{
			int randomize_x = UnityEngine.Random.Range(-11, 12);
			// Integer division: a count above 170 gives a step of 0, and a count of 0 skips the
			// loop.
			int num = randomize_z - 180 + i * (170 / count);
			int randomizeZ;
			if (num > 220)
			{
				randomizeZ = (num - 220) + 50;
			}
			else
			{
				randomizeZ = num;
			}
			Transform transform = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3((float)randomize_x, 0f, (float)randomizeZ), Quaternion.identity, original).transform;
			transform.gameObject.layer = 16;
			// LookAt takes a world point, so each person faces a point opposite its own position,
			// offset 4 units forward.
			Vector3 forward = Vector3.forward * 4f - transform.position;
			transform.LookAt(forward);
			int num2 = UnityEngine.Random.Range(11, 13);
			transform.localScale = new Vector3((float)num2, (float)num2, (float)num2);
			Debug.Log(transform.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].color);
			transform.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].color = DynamicSpawn.ColorfulChange();
			// Random.Range with integer arguments excludes the maximum, so the speed is 25..34.
			float personSpeed = (float)UnityEngine.Random.Range(25, 35);
			transform.GetComponent<PersonAnim>().personSpeed = personSpeed;
		}
	}

	/// <summary>
	/// Picks one of four formation families at random. For diagonals, the X half-width grows with
	/// level through tiers above 9, 24, 44, 59, 74 and 89.
	/// </summary>
	public static void SpawnRandomFormation_nx4(Transform original, float StartZ, int n, int subCount)
	{
		int num = UnityEngine.Random.Range(0, 4);
		int SubCount = 4;
		int num2 = UnityEngine.Random.Range(0, 6);
		switch (num)
		{
		case 0:
			// The tiers are checked in ascending order without else, so the highest tier the level
			// passes wins. Every tier indexes the same num2 roll.
			if (scr_Perm.i_level > 9)
			{
				SubCount = new int[]
				{
					5,
					5,
					5,
					6,
					6,
					7
				}[num2];
			}
			if (scr_Perm.i_level > 24)
			{
				SubCount = new int[]
				{
					6,
					6,
					6,
					7,
					7,
					8
				}[num2];
			}
			if (scr_Perm.i_level > 44)
			{
				SubCount = new int[]
				{
					7,
					7,
					7,
					8,
					8,
					9
				}[num2];
			}
			if (scr_Perm.i_level > 59)
			{
				SubCount = new int[]
				{
					8,
					8,
					8,
					9,
					9,
					10
				}[num2];
			}
			if (scr_Perm.i_level > 74)
			{
				SubCount = new int[]
				{
					8,
					9,
					9,
					9,
					10,
					10
				}[num2];
			}
			if (scr_Perm.i_level > 89)
			{
				SubCount = 10;
			}
			DynamicSpawn.SpawnBiasLine_nx4(original, StartZ, SubCount, n, subCount, false, 5);
			break;
		case 1:
			if (scr_Perm.i_level > 9)
			{
				SubCount = new int[]
				{
					5,
					5,
					5,
					6,
					6,
					7
				}[num2];
			}
			if (scr_Perm.i_level > 24)
			{
				SubCount = new int[]
				{
					6,
					6,
					6,
					7,
					7,
					8
				}[num2];
			}
			if (scr_Perm.i_level > 44)
			{
				SubCount = new int[]
				{
					7,
					7,
					7,
					8,
					8,
					9
				}[num2];
			}
			if (scr_Perm.i_level > 59)
			{
				SubCount = new int[]
				{
					8,
					8,
					8,
					9,
					9,
					10
				}[num2];
			}
			if (scr_Perm.i_level > 74)
			{
				SubCount = new int[]
				{
					8,
					9,
					9,
					9,
					10,
					10
				}[num2];
			}
			if (scr_Perm.i_level > 89)
			{
				SubCount = 10;
			}
			DynamicSpawn.SpawnBiasLine_nx4(original, StartZ, SubCount, n, subCount, true, 5);
			break;
		case 2:
		{
			int num3 = UnityEngine.Random.Range(7, 10);
			DynamicSpawn.SpawnStraightLine_2x4(original, StartZ, num3, subCount, 5);
			break;
		}
		case 3:
		{
			int num3 = UnityEngine.Random.Range(7, 10);
			DynamicSpawn.SpawnStraightLine_1x4(original, StartZ, num3, subCount, 5);
			break;
		}
		default:
			return;
		}
	}

	/// <summary>
	/// The green and blue channels grow by 15 of 255 per size step above minSize.
	/// </summary>
	public static Color PersonColorStep(int size)
	{
		int num = 15;
		return new Color(1f, (float)(num * (size - DynamicSpawn.minSize)) / 255f, (float)(num * (size - DynamicSpawn.minSize)) / 255f);
	}

	public static Color ColorfulChange()
	{
		// The integer Range excludes 4, so only cases 1 to 3 can occur.
		switch (UnityEngine.Random.Range(1, 4))
		{
		case 1:
			return new Color(0.1f, 0.31f, 0.85f);
		case 2:
			return new Color(0.85f, 0.14f, 0.1f);
		case 3:
			return new Color(0.35f, 0.1f, 0.85f);
		default:
			return new Color(0f, 0f, 0f);
		}
	}

	public GameObject go;

	public static GameObject Go;

	public static int minSize = 3;

	public static int maxSize = 10;

	public static int formationNumber = 3;
}
