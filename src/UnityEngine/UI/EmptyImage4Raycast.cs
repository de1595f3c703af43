/*
 * Invisible UI graphic: it clears its mesh so nothing draws, yet it still takes raycasts as a
 * Graphic.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class EmptyImage4Raycast : MaskableGraphic
    {
        Material Material;

        protected EmptyImage4Raycast()
        {
            useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
        }
    }

}
