using UnityEngine;

// deixa transparente o que estiver entre a camera e o que ela olha, e volta ao normal quando sai
[System.Serializable]
public class makeTransparent : MonoBehaviour {

	public Transform actual_vehicle;		// o que a camera olha: o veiculo ou o player
	public float alpha = 0.3f;				// transparencia do que fica na frente

	private Renderer hidden;				// renderer que esta transparente
	private Material original;				// material dele antes de ficar transparente

	public virtual void LateUpdate () {
		Renderer between = null;
		RaycastHit hit;
		Vector3 toTarget = actual_vehicle.position - transform.position;
		if (Physics.Raycast(new Ray(transform.position, toTarget), out hit, toTarget.magnitude))
			if (!hit.transform.IsChildOf(actual_vehicle))
				between = hit.collider.renderer;
		if (between == hidden) return;
		if (hidden) SetMaterial(hidden, MAT_TYPE.DIFFUSE);
		if (between) SetMaterial(between, MAT_TYPE.TRANSPARENT);
		hidden = between;
	}

	// TRANSPARENT troca o material por uma copia transparente; DIFFUSE devolve o original
	public virtual void SetMaterial (Renderer render, MAT_TYPE type) {
		if (type == MAT_TYPE.TRANSPARENT) {
			original = render.sharedMaterial;
			Material transparent = new Material(original);
			transparent.shader = Shader.Find("Transparent/Diffuse");
			Color c = transparent.color;
			c.a = alpha;
			transparent.color = c;
			render.material = transparent;
		} else {
			render.material = original;
		}
	}
}
