// Stand-in for the UIEffect plugin (Coffee.UIExtensions): effect components that hold the values the game sets;
// nothing is drawn.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Coffee.UIExtensions
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    public abstract class BaseMaterialEffect : BaseMeshEffect
    {
    }

    public class UIEffect : BaseMaterialEffect
    {
        public float effectFactor { get; set; } = 1f;
        public float colorFactor { get; set; } = 1f;
    }

    public class UIShadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public class UIShiny : BaseMaterialEffect
    {
        public float effectFactor { get; set; }
    }
}
