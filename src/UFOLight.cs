/*
 * Applies one color to both the mesh material and the Light; Enable switches only the Light.
 */
using UnityEngine;

public class UFOLight : MonoBehaviour
{
	public MeshRenderer lightMesh;
	public Light light;
	public Color color;

	public void SetColor(Color color)
	{
		this.color = color;
		lightMesh.material.color = color;
		light.color = color;
	}

	public void Enable(bool isEnabled)
	{
		light.enabled = isEnabled;
	}
}
