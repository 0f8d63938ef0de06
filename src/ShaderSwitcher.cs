/*
 * Collects the material instances of its own renderer, or of every renderer beneath it, and
 * registers with QualityManager so each quality change can swap their shader. Start applies the
 * current preset's shader, and destruction unregisters the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderSwitcher : MonoBehaviour 
{
	public bool ignoreChildren;
	
	private List<Material> materials = new List<Material>();

	void OnDestroy()
	{
		QualityManager.Instance.RemoveObject(this);
	}
	
	void Awake () 
	{
		if(!ignoreChildren)
		{
			// Renderer.materials returns per-renderer instances, so shader changes affect only
			// this object and not shared material assets.
			Renderer[] rendList = this.GetComponentsInChildren<Renderer>();
			for(int i = 0; i < rendList.Length; ++i)
				for(int j = 0; j < rendList[i].materials.Length; ++j) 
					materials.Add(rendList[i].materials[j]);
		}
		else
		{
			Renderer renderer = this.GetComponent<Renderer>();
			if(renderer != null)
				for(int j = 0; j < renderer.materials.Length; ++j) 
					materials.Add(renderer.materials[j]);
		}
		
		QualityManager.Instance.AddObject(this);
	}
	
	void Start()
	{
		if(QualityManager.Instance.CurrentQuality != null)
			this.SetShader(QualityManager.Instance.CurrentQuality.objectShader);
	}
	
	public void SetShader(Shader shader)
	{
		// Only the first material is compared; if it already has the shader, the whole list is
		// treated as current and skipped.
		if(materials.Count > 0 && materials[0].shader != shader)
		{
			for(int i = 0; i < materials.Count; ++i)
				materials[i].shader = shader;
		}
	}
}
