/*
 * Holds the shared medal values and gold-to-silver ratio as static integers.
 */
using UnityEngine;

public class GlobalEconomy : MonoBehaviour {
     
	public static int silverMedal = 10;
    public static int goldMedal = 1000;
    public static int gold_silver_ratio = 10;

}
