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
		GameObject person = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, position, Quaternion.identity, parent);
		person.transform.localScale = new Vector3(size, size, size);
		return person;
	}

	/// <summary>
	/// A column of row people spaced 4 apart in Z, copied into further columns that alternate
	/// sides. For example, with column = 5 the X offsets are 0, +4.5, -4.5, +9, -9.
	/// </summary>
	public static float[] SpawnMatrix(Transform original, float localOffsetZ, int row, int column, int size)
	{
		int side = 1;
		float columnGap = 4.5f;
		float rowGap = 4f;
		Transform matrix = new GameObject("Matrix").transform;
		matrix.tag = "Formation";
		matrix.SetParent(original, false);
		Transform subParent = new GameObject("subParent").transform;
		for (int i = 0; i < column; i++)
		{
			if (i == 0)
			{
				for (int j = 0; j < row; j++)
				{
					GameObject person = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(0f, 0f, localOffsetZ + rowGap * j), Quaternion.identity, subParent);
					person.transform.localScale = new Vector3(size, size, size);
				}
				// subParent is reparented only after its children exist, so every later column is
				// cloned from a finished column.
				subParent.SetParent(matrix, false);
			}
			else
			{
				Vector3 position = matrix.position + Mathf.CeilToInt(i / 2f) * side * new Vector3(columnGap, 0f, 0f);
				UnityEngine.Object.Instantiate<GameObject>(subParent.gameObject, position, Quaternion.identity, matrix);
				// Flipping the sign after each clone makes the columns alternate right and left.
				// CeilToInt(i/2) makes each distance repeat once.
				side *= -1;
			}
		}
		return new float[]
		{
			localOffsetZ,
			localOffsetZ + rowGap * (row - 1) + 12f
		};
	}

	/// <summary>
	/// Places count people every 3 units in Z, with X following sin(z) scaled by 13.5/k. Unless
	/// isMirror is set, the side alternates on every step.
	/// </summary>
	public static float[] SpawnSpiral(Transform original, float localOffsetZ, float k, int count, bool isMirror, int size)
	{
		float step = 3f;
		float width = 27f;
		Transform spiral = new GameObject("Spiral").transform;
		spiral.tag = "Formation";
		spiral.SetParent(original, false);
		float z = localOffsetZ;
		// Z is passed to Sin directly as radians, so X depends on the absolute offset and not only
		// on the index.
		float x = Mathf.Sin(z) * width / 2f / k;
		for (int i = 0; i < count; i++)
		{
			GameObject person = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(x, 0f, z), Quaternion.identity, spiral);
			person.transform.localScale = new Vector3(size, size, size);
			z += step;
			if (!isMirror)
			{
				x = Mathf.Sin(z) * width / 2f * ((i % 2 == 0) ? -1 : 1) / k;
			}
			else
			{
				x = Mathf.Sin(z) * width / 2f / k;
			}
		}
		return new float[]
		{
			localOffsetZ,
			localOffsetZ + step * (count - 1) + 12f
		};
	}

	/// <summary>
	/// A diagonal line from X to -X across count people, mirrored by L_or_R. An n of 2 or 3 adds
	/// parallel lines shifted 2.5 units in X.
	/// </summary>
	public static float[] SpawnBiasLine(Transform original, float localOffsetZ, int X, int count, int size, int n, bool isBreak, int L_or_R = 1)
	{
		float step = isBreak ? 10 : 12;
		Transform line = new GameObject("BiasLine").transform;
		line.tag = "Formation";
		line.SetParent(original, false);
		for (int i = 0; i < count; i++)
		{
			// The step is 2X/(count-1). For example, X = 6 and count = 4 give x = 6, 2, -2, -6. A
			// count of 1 divides by zero.
			GameObject person = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3((X - i * (2f * X / (count - 1f))) * L_or_R, 0f, localOffsetZ + i * step), Quaternion.identity, line);
			person.transform.localScale = new Vector3(size, size, size);
		}
		if (n >= 2)
		{
			for (int j = 0; j < count; j++)
			{
				GameObject person = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3((X - j * (2f * X / (count - 1f))) * L_or_R + 2.5f, 0f, localOffsetZ + j * step), Quaternion.identity, line);
				person.transform.localScale = new Vector3(size, size, size);
			}
		}
		if (n >= 3)
		{
			for (int k = 0; k < count; k++)
			{
				GameObject person = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3((X - k * (2f * X / (count - 1f))) * L_or_R - 2.5f, 0f, localOffsetZ + k * step), Quaternion.identity, line);
				person.transform.localScale = new Vector3(size, size, size);
			}
		}
		return new float[]
		{
			localOffsetZ,
			localOffsetZ + step * (count - 1) + (isBreak ? 20 : 12)
		};
	}

	/// <summary>
	/// Four diagonals that alternate direction, chained end to start. The value 5 passed here
	/// always gives triple-width lines, and the n parameter is not read.
	/// </summary>
	public static float[] SpawnBiasLine_n(Transform original, float localOffsetZ, int X, int subCount, int size, int n = 1)
	{
		float[] first = DynamicSpawn.SpawnBiasLine(original, localOffsetZ, X, subCount, size, 5, false, 1);
		float[] second = DynamicSpawn.SpawnBiasLine(original, first[1], X, subCount, size, 5, false, -1);
		float[] third = DynamicSpawn.SpawnBiasLine(original, second[1], X, subCount, size, 5, false, 1);
		float[] fourth = DynamicSpawn.SpawnBiasLine(original, third[1], X, subCount, size, 5, false, -1);
		return new float[]
		{
			localOffsetZ,
			fourth[1]
		};
	}

	/// <summary>
	/// Like SpawnBiasLine_n, but with the width and break spacing passed in by the caller.
	/// </summary>
	public static float[] SpawnBiasLine_nx4(Transform original, float localOffsetZ, int X, int n, int subCount, bool isBreak, int size)
	{
		float[] first = DynamicSpawn.SpawnBiasLine(original, localOffsetZ, X, subCount, size, n, isBreak, 1);
		float[] second = DynamicSpawn.SpawnBiasLine(original, first[1], X, subCount, size, n, isBreak, -1);
		float[] third = DynamicSpawn.SpawnBiasLine(original, second[1], X, subCount, size, n, isBreak, 1);
		float[] fourth = DynamicSpawn.SpawnBiasLine(original, third[1], X, subCount, size, n, isBreak, -1);
		return new float[]
		{
			localOffsetZ,
			fourth[1]
		};
	}

	/// <summary>
	/// Places count people in one lane at fixed X, 10 units apart, followed by a 20-unit gap.
	/// </summary>
	public static float[] SpawnStraightLine(Transform original, float localOffsetZ, float X, int count, int size)
	{
		int step = 10;
		Transform line = new GameObject("Straight").transform;
		line.tag = "Formation";
		line.SetParent(original, false);
		for (int i = 0; i < count; i++)
		{
			GameObject person = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(X, 0f, localOffsetZ + i * step), Quaternion.identity, line);
			person.transform.localScale = new Vector3(size, size, size);
		}
		return new float[]
		{
			localOffsetZ,
			localOffsetZ + step * (count - 1) + 20f
		};
	}

	/// <summary>
	/// Parallel lanes at X, X+2.5 and that share one start. The end is taken from the first
	/// lane, since all lanes have the same length.
	/// </summary>
	public static float[] SpawnStraightLine_nx1(Transform original, float localOffsetZ, int X, int n, int subCount, int size)
	{
		float[] first = DynamicSpawn.SpawnStraightLine(original, localOffsetZ, X, subCount, size);
		if (n >= 2)
		{
			DynamicSpawn.SpawnStraightLine(original, localOffsetZ, X + 2.5f, subCount, size);
		}
		if (n >= 3)
		{
			DynamicSpawn.SpawnStraightLine(original, localOffsetZ, X - 2.5f, subCount, size);
		}
		return new float[]
		{
			localOffsetZ,
			first[1]
		};
	}

	/// <summary>
	/// Four lanes that alternate between X and -X, each starting where the previous one ends, with
	/// an extra 20 units after the last.
	/// </summary>
	public static float[] SpawnStraightLine_1x4(Transform original, float localOffsetZ, int X, int subCount, int size)
	{
		float[] first = DynamicSpawn.SpawnStraightLine(original, localOffsetZ, X, subCount, size);
		float[] second = DynamicSpawn.SpawnStraightLine(original, first[1], -X, subCount, size);
		float[] third = DynamicSpawn.SpawnStraightLine(original, second[1], X, subCount, size);
		float[] fourth = DynamicSpawn.SpawnStraightLine(original, third[1], -X, subCount, size);
		return new float[]
		{
			localOffsetZ,
			fourth[1] + 20f
		};
	}

	public static float[] SpawnStraightLine_2x4(Transform original, float localOffsetZ, int X, int subCount, int size)
	{
		float[] first = DynamicSpawn.SpawnStraightLine_nx1(original, localOffsetZ, X, 2, subCount, size);
		float[] second = DynamicSpawn.SpawnStraightLine_nx1(original, first[1], -X, 2, subCount, size);
		float[] third = DynamicSpawn.SpawnStraightLine_nx1(original, second[1], X, 2, subCount, size);
		float[] fourth = DynamicSpawn.SpawnStraightLine_nx1(original, third[1], -X, 2, subCount, size);
		return new float[]
		{
			localOffsetZ,
			fourth[1] + 20f
		};
	}

	/// <summary>
	/// Three lanes in sequence at x = -10, 0 and 10.
	/// </summary>
	public static float[] Spawn3Interval(Transform original, float localOffsetZ, int subCount, int size)
	{
		float[] first = DynamicSpawn.SpawnStraightLine(original, localOffsetZ, -10f, subCount, size);
		float[] second = DynamicSpawn.SpawnStraightLine(original, first[1], 0f, subCount, size);
		float[] third = DynamicSpawn.SpawnStraightLine(original, second[1], 10f, subCount, size);
		return new float[]
		{
			localOffsetZ,
			third[1] + 12f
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
			int z = randomize_z - 180 + i * (170 / count);
			int randomizeZ;
			if (z > 220)
			{
				randomizeZ = (z - 220) + 50;
			}
			else
			{
				randomizeZ = z;
			}
			Transform person = UnityEngine.Object.Instantiate<GameObject>(DynamicSpawn.Go, new Vector3(randomize_x, 0f, randomizeZ), Quaternion.identity, original).transform;
			person.gameObject.layer = 16;
			// LookAt takes a world point, so each person faces a point opposite its own position,
			// offset 4 units forward.
			Vector3 lookTarget = Vector3.forward * 4f - person.position;
			person.LookAt(lookTarget);
			int scale = UnityEngine.Random.Range(11, 13);
			person.localScale = new Vector3(scale, scale, scale);
			Debug.Log(person.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].color);
			person.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].color = DynamicSpawn.ColorfulChange();
			// Random.Range with integer arguments excludes the maximum, so the speed is 25..34.
			person.GetComponent<PersonAnim>().personSpeed = UnityEngine.Random.Range(25, 35);
		}
	}

	/// <summary>
	/// Picks one of four formation families at random. For diagonals, the X half-width grows with
	/// level through tiers above 9, 24, 44, 59, 74 and 89.
	/// </summary>
	public static void SpawnRandomFormation_nx4(Transform original, float StartZ, int n, int subCount)
	{
		int family = UnityEngine.Random.Range(0, 4);
		int halfWidth = 4;
		int roll = UnityEngine.Random.Range(0, 6);
		switch (family)
		{
		case 0:
			// The tiers are checked in ascending order without else, so the highest tier the level
			// passes wins. Every tier indexes the same roll.
			if (scr_Perm.i_level > 9)
			{
				halfWidth = new int[]
				{
					5,
					5,
					5,
					6,
					6,
					7
				}[roll];
			}
			if (scr_Perm.i_level > 24)
			{
				halfWidth = new int[]
				{
					6,
					6,
					6,
					7,
					7,
					8
				}[roll];
			}
			if (scr_Perm.i_level > 44)
			{
				halfWidth = new int[]
				{
					7,
					7,
					7,
					8,
					8,
					9
				}[roll];
			}
			if (scr_Perm.i_level > 59)
			{
				halfWidth = new int[]
				{
					8,
					8,
					8,
					9,
					9,
					10
				}[roll];
			}
			if (scr_Perm.i_level > 74)
			{
				halfWidth = new int[]
				{
					8,
					9,
					9,
					9,
					10,
					10
				}[roll];
			}
			if (scr_Perm.i_level > 89)
			{
				halfWidth = 10;
			}
			DynamicSpawn.SpawnBiasLine_nx4(original, StartZ, halfWidth, n, subCount, false, 5);
			break;
		case 1:
			if (scr_Perm.i_level > 9)
			{
				halfWidth = new int[]
				{
					5,
					5,
					5,
					6,
					6,
					7
				}[roll];
			}
			if (scr_Perm.i_level > 24)
			{
				halfWidth = new int[]
				{
					6,
					6,
					6,
					7,
					7,
					8
				}[roll];
			}
			if (scr_Perm.i_level > 44)
			{
				halfWidth = new int[]
				{
					7,
					7,
					7,
					8,
					8,
					9
				}[roll];
			}
			if (scr_Perm.i_level > 59)
			{
				halfWidth = new int[]
				{
					8,
					8,
					8,
					9,
					9,
					10
				}[roll];
			}
			if (scr_Perm.i_level > 74)
			{
				halfWidth = new int[]
				{
					8,
					9,
					9,
					9,
					10,
					10
				}[roll];
			}
			if (scr_Perm.i_level > 89)
			{
				halfWidth = 10;
			}
			DynamicSpawn.SpawnBiasLine_nx4(original, StartZ, halfWidth, n, subCount, true, 5);
			break;
		case 2:
		{
			int laneX = UnityEngine.Random.Range(7, 10);
			DynamicSpawn.SpawnStraightLine_2x4(original, StartZ, laneX, subCount, 5);
			break;
		}
		case 3:
		{
			int laneX = UnityEngine.Random.Range(7, 10);
			DynamicSpawn.SpawnStraightLine_1x4(original, StartZ, laneX, subCount, 5);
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
		return new Color(1f, 15 * (size - DynamicSpawn.minSize) / 255f, 15 * (size - DynamicSpawn.minSize) / 255f);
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
