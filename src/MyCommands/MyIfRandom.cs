/*
 * Random branch whose check is true with probability threshold: with 0.3, only values above 0.7
 * pass. The description shows both odds, for example "0.3:0.7".
 */
using UnityEngine;

namespace MyCommands
{
    public class MyIfRandom : MyIfBase
    {
        [Header("Check"), Range(0, 1)] public float threshold = 0.5f;

        protected override bool check()
        {
            if (Random.Range(0f, 1f) > 1 - threshold) return true; 
            return false;
        }
        
        public override string customDescription()
        {
            return threshold.ToString() + ":" + (1-threshold).ToString();
        }

    }
}
