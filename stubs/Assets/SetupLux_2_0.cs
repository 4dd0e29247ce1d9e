// Stand-in for the Lux 2.0 shader framework's scene setup: the global snow amount the shaders read.
using UnityEngine;

public class SetupLux_2_0 : MonoBehaviour
{
	public float Lux_SnowAmount;
}
