/*
 * Copies m_sortingLayerName and m_sortOrder in Awake to each MeshRenderer and TrailRenderer on
 * this GameObject, so they draw in that sorting layer and order; child objects are not touched.
 */
using UnityEngine;

public class MeshRendererLayer : MonoBehaviour {
	
	public SortingLayer	m_Layer;
	public string  m_sortingLayerName;
	public int	m_sortOrder;

	void Awake(){
		MeshRenderer[] meshRenderers = GetComponents<MeshRenderer> ();

		foreach (MeshRenderer meshRenderer in meshRenderers) {
			meshRenderer.sortingLayerName = m_sortingLayerName;
			meshRenderer.sortingOrder = m_sortOrder;
		}

		TrailRenderer[] trailRenderers = GetComponents<TrailRenderer> ();
		
		foreach (TrailRenderer trailRenderer in trailRenderers) {
			trailRenderer.sortingLayerName = m_sortingLayerName;
			trailRenderer.sortingOrder = m_sortOrder;
		}
	}
}
