/*
 * Animates a ship's shadow from a sprite sheet. The shadow material's texture is scaled to one
 * cell of a columns-by-rows grid, and every 0.2 seconds the cell offset is picked from the ship's
 * yaw in 10-degree steps. LateUpdate holds the plane itself at a fixed rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipShadow : MonoBehaviour
{
    public Transform ShadowPlane;
    public int columns = 6;
    public int rows = 6;

    void Start()
    {
        Vector2 textureScale = new Vector2((float) 1/columns, (float) 1/rows);
        // sharedMaterial is changed, so every renderer sharing that material shows the same scale
        // and offset.
        ShadowPlane.GetComponent<Renderer>().sharedMaterial.SetTextureScale("_MainTex", textureScale);

        StartCoroutine(CalcShadow());
    }

    private IEnumerator CalcShadow()
    {
        while (true)
        {
            // The cast applies before the division, so yaw is truncated, then integer-divided. A
            // yaw of 95 gives 9 and index 27, which yields x = 0.83 - 0.5 = 0.33 and y = 4/6 ≈
            // 0.67.
            int index = 36 - (int) transform.rotation.eulerAngles.y/10;
            Vector2 offset = new Vector2(0.83f - ((float) index/columns - index/columns), (float) (index/columns)/rows);
            ShadowPlane.GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);

            yield return new WaitForSeconds(0.2f);
        }
    }

    private void LateUpdate()
    {
        ShadowPlane.rotation = Quaternion.Euler(0, 90, 0);
    }

}
