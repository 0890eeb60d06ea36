/*
 * Groups child anims under one node: a Screen layer takes the full screen size, any other type
 * gets zero size. Visibility, enabled state and opacity are pushed to the children from
 * listChildren, only direct ones unless recursive is true; these overloads leave the layer's own
 * flags unchanged.
 */
using System.Collections.Generic;

namespace Jaldalin.Gfx.Anims {
    public class LayerAnim : AnimObject {
        public LayerAnim(string name, int x, int y, LayerType type,
                Align align = Align.Center) : base(name) {
            if (type == LayerType.Screen) {
                setBounds(x, y, screenWidth, screenHeight, align);
            } else {
                setBounds(x, y, 0, 0, align);
            }
        }

        public void setVisible(bool visible, bool recursive) {
            List<AnimObject> children = listChildren(recursive);
            for (int i = 0; i < children.Count; i++) {
                children[i].setVisible(visible);
            }
        }

        public override void setScale(float scale, bool reposition = false) {
            setScale(scale, scale, reposition);
        }

        /// <summary>
        /// Scale goes to direct children only; with reposition the layer itself is moved by
        /// reposition, but its own scale is not set here.
        /// </summary>
        public override void setScale(float scaleX, float scaleY,
                bool reposition = false) {
            List<AnimObject> children = listChildren(false);
            for (int i = 0; i < children.Count; i++) {
                children[i].setScale(scaleX, scaleY, reposition);
            }
            if (reposition) {
                this.reposition(scaleX, scaleY);
            }
        }

        public void setEnabled(bool enabled, bool recursive) {
            List<AnimObject> children = listChildren(recursive);
            for (int i = 0; i < children.Count; i++) {
                children[i].setEnabled(enabled);
            }
        }

        public void setOpacity(float opacity, bool recursive) {
            List<AnimObject> children = listChildren(recursive);
            for (int i = 0; i < children.Count; i++) {
                children[i].setOpacity(opacity);
            }
        }
    }
}
