/*
 * Picks an element with chance proportional to its weight. rand is drawn in [0, sum) and the first
 * running total above it wins, so rand 4 with the example weights returns index 2.
 */
using UnityEngine;

public class Probability
{
	// example: weights [1, 3, 5, 10] = 19 => [1/19, 3/19, 5/19, 10/19]

	public static T GetWeightedChoice<T>(T[] choices, int[] weights)
	{
		int sum = 0;
		for (int i = 0; i < weights.Length; i++) {
			sum += weights[i];
		}
		int rand = Random.Range(0, sum);
		sum = 0;
		for (int i = 0; i < weights.Length; i++) {
			sum += weights[i];
			if (rand < sum) {
				return choices[i];
			}
		}
		return choices[0];
	}
}
