// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Text and Image: holders of what they would
// draw (color, text, sprite, fill amount).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>Clamped to 0..1, as Unity does.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}
