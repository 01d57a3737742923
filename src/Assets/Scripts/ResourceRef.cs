/*
 * Component holding only a public path string.
 */
using UnityEngine;

public class ResourceRef : MonoBehaviour
{
	public string path;
}
