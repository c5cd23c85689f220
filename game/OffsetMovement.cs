using UnityEngine;

// Scrolls the material's main texture.
public class OffsetMovement : MonoBehaviour
{
	private float tiling;
	private float size;

	public float speed;
	public float offset;
	
	private void Start()
	{
		renderer.material.mainTextureOffset = Vector2.zero;
		tiling = renderer.material.mainTextureScale.x; // ASSUMING ONLY ONE TEXTURE.
		size = renderer.bounds.size.x;

	}
	// Update is called once per frame
	private void Update()
	{
		// size/tiling is the world width of one texture repeat. With size 20, tiling 2 and speed
		// 1, the offset grows 0.005 per second.
		offset += (Time.deltaTime * 0.05f / (size/tiling)) * speed;

		renderer.material.mainTextureOffset = new Vector2(offset, 0);

	}

}
