/*
 * Static helpers for randomness and 2D geometry: shuffles and random picks built on
 * UnityEngine.Random, stepped random values, component-wise vector math, swaps, and segment and
 * line intersection that use only x and y.
 */
using System.Collections.Generic;
using UnityEngine;

public class MathUtil
{
	public static T[] GetShuffle<T>(T[] array)
	{
		List<int> avaiableIndexes = new List<int>();
		T[] result = new T[array.Length];
		
		for(int i = 0; i < array.Length; i++)
		{
			avaiableIndexes.Add(i);
		}
		
		// For each output slot, picks a random index among those not yet used and removes it, so
		// every permutation is equally likely and the input is left unchanged.
		for(int i = 0; i < array.Length; i++)
		{
			int index = UnityEngine.Random.Range(0, avaiableIndexes.Count);
			result[i] = array[avaiableIndexes[index]];
			avaiableIndexes.RemoveAt(index);
		}
		
		return result;
	}
	
	public static List<T> GetShuffle<T>(List<T> array)
	{
		List<int> avaiableIndexes = new List<int>();
		// The result starts as a copy only to get the right size; the loop below overwrites every
		// slot.
		List<T> result = new List<T>(array);
		
		for(int i = 0; i < array.Count; i++)
		{
			avaiableIndexes.Add(i);
		}
		
		for(int i = 0; i < array.Count; i++)
		{
			int index = UnityEngine.Random.Range(0, avaiableIndexes.Count);
			result[i] = array[avaiableIndexes[index]];
			avaiableIndexes.RemoveAt(index);
		}
		
		return result;
	}

	public static T GetRandomItem<T>(List<T> list)
	{
		// With int bounds, Random.Range excludes the upper bound, so any index from 0 to Count-1
		// can come back; an empty list makes the indexer throw.
		int index = UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}
	public static T GetRandomItem<T>(T[] array)
	{
		int index = UnityEngine.Random.Range(0, array.Length);
		return array[index];
	}

	public static float GetRandomValue(float min, float max, float step)
	{
		int minIndex = 0;
		// Counts the whole steps that fit in the range, cutting off any fraction. For example, min
		// 1, max 2 and step 0.3 give 3, so the result is one of 1, 1.3, 1.6 or 1.9 and never goes
		// past max.
		int maxIndex = (int)((max - min) / step);
		
		float randomIndex = min + UnityEngine.Random.Range(minIndex, maxIndex + 1) * step;;
		return randomIndex;
	}
	
	public static Vector3 Abs(Vector3 v)
	{
		return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
	}

	public static Vector3 Multi(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	public static Vector2 Multi(Vector2 a, Vector2 b)
	{
		return new Vector2(a.x * b.x, a.y * b.y);
	}
	
	public static void Swap(ref Vector3 a, ref Vector3 b)
	{
		Vector3 p = a;
		a = b;
		b = p;
	}
	
	public static void Swap(ref Vector2 a, ref Vector2 b)
	{
		Vector2 p = a;
		a = b;
		b = p;
	}
	
	public static void Swap(ref Color a, ref Color b)
	{
		Color p = a;
		a = b;
		b = p;
	}
	
	public static void Swap(ref float a, ref float b)
	{
		float p = a;
		a = b;
		b = p;
	}
	
	public static float GetRandomSign()
	{
		return Random.value < 0.5f ? 1 : -1;
	}

	/// <summary>
	/// Returns 1 or -1 for non-zero input; zero divides zero by zero and gives NaN.
	/// </summary>
	public static float GetSign(float value)
	{
		return value / Mathf.Abs(value);
	}
	
	public static bool CheckLineSegmentIntersection(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4) 
	{
		Vector3 buffer1 = p2 - p1;
		Vector3 buffer2 = p3 - p4;
		Vector3 buffer3 = p1 - p3;
	
		// Uses cross products in the xy plane. The cross of the two direction vectors, held in
		// numeratorOfP3, is the shared divisor and is zero for parallel or collinear segments,
		// which return false. The value named denominator is the numerator for the position along
		// p1-p2, and numeratorOfQ3 is the numerator for the position along p3-p4. Each must lie
		// between 0 and the divisor with the same sign, so touching endpoints count as a hit. For
		// example, with p1 (0,0), p2 (2,0), p3 (1,-1) and p4 (1,1), the divisor is 4 and both
		// numerators are 2, giving 0.5 along each segment.
		float denominator = buffer2.y * buffer3.x - buffer2.x * buffer3.y;
		float numeratorOfP3 = buffer1.y * buffer2.x - buffer1.x * buffer2.y;
		float numeratorOfQ3 = buffer1.x * buffer3.y - buffer1.y * buffer3.x;
		float denominatorRef = numeratorOfP3;
	
		bool flagIntersected = true;
	
		// line segments are parallel
		if (numeratorOfP3 == 0f || denominatorRef == 0f) 
		{
			flagIntersected = false;
		}
		else
		{
			// if p3 is out of [p1, p2], return without checking q3
			if(numeratorOfP3 > 0f)
			{
				if(denominator < 0f || denominator > numeratorOfP3)
				{
					flagIntersected = false;
				}
			}
			else
			{
				if(denominator > 0f || denominator < numeratorOfP3)
				{
					flagIntersected = false;
				}
			}		
	
			if(flagIntersected)
			{
				if(denominatorRef > 0f)
				{
					// if q3 is out of [p1, p2] then break
					if(numeratorOfQ3 < 0f || numeratorOfQ3 > denominatorRef)
					{
						flagIntersected = false;
					}
				}
				else
				{
					// if q3 is out of [p1, p2] then break
					if(numeratorOfQ3 > 0f || numeratorOfQ3 < denominatorRef)
					{
						flagIntersected = false;
					}
				}		
			}		
		}
	
		return flagIntersected;
	}
	
	/// <summary>
	/// Intersects the infinite lines through p1-p2 and p3-p4 using slopes, and handles a vertical
	/// line by evaluating the other line at its x. Parallel lines, including two vertical ones,
	/// return Vector3.zero, the same value as a real crossing at the origin; z is 0 in every
	/// result.
	/// </summary>
	public static Vector3 GetLineIntersectionPoint(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		Vector3 result = Vector3.zero;
		if(p2.x == p1.x)
		{
			if(p4.x == p3.x)
			{
				return result;
			}
			else
			{
				float k34 = (p4.y - p3.y) / (p4.x - p3.x);
				float b34 = k34 * p1.x - k34 * p3.x + p3.y;
				return new Vector2(p1.x, b34);
			}
		}

		if(p4.x == p3.x)
		{
			float k12 = (p2.y - p1.y) / (p2.x - p1.x);
			float b12 = k12 * p3.x - k12 * p1.x + p1.y;			
			return new Vector2(p3.x, b12);
		}

		float k12Ok34 = (p2.y - p1.y) / (p2.x - p1.x);
		float k34Ok12 = (p4.y - p3.y) / (p4.x - p3.x);

		if(k12Ok34 == k34Ok12)
		{
			return result;
		}
		else
		{
			// For example, the line through (0,0) and (1,1) has slope 1 and the line through (0,2)
			// and (2,0) has slope -1, so x = 2 / 2 = 1 and y = 1.
			float x = (-k34Ok12 * p3.x + p3.y + k12Ok34 * p1.x - p1.y) / (k12Ok34 - k34Ok12);
			float y = k12Ok34 * (x - p1.x) + p1.y;
			return new Vector2(x, y);
		}
	}
}
