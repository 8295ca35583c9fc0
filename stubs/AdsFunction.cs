using UnityEngine;

// Stand-in for the ad service, which is not rebuilt: WordScramble only looks this component up.
public class AdsFunction : MonoBehaviour {
}
