// Stand-in for the platformer package: its three player behaviours, which this program only enables
// and disables.
using UnityEngine;

public class PlatformerPhysics : MonoBehaviour { }
public class PlatformerController : MonoBehaviour { }
public class PlatformerAnimation : MonoBehaviour { }
