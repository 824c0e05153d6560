// Stand-in for the lightning bolt effect that the Unity engine's renderer draws: a plain
// MonoBehaviour that MoveScript switches on, and nothing is drawn.
using UnityEngine;

public class LightningBolt : MonoBehaviour { }
