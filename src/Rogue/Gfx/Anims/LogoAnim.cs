namespace Rogue.Gfx.Anims {

using UnityEngine;

using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;


public class LogoAnim : ImageAnim {

    /** the actual bloom animation of the logo */
    private MutableAnim bloomAnim;


    /** Creates a new LogoAnim. */
    public LogoAnim()
        : base("JaldalinLogo",
           "rogue/images/interface/jaldalinLogo", 0, 44,
           1, 1, AnimObject.Align.Bottom) {

        bloomAnim = new MutableAnim("JaldalinBloom",
          "rogue/images/interface/jaldalinBloom", 0, -2,
          1, 1, AnimObject.Align.Center);
        // 0.2 is the resting glow opacity; hideBloom restores this same value, so both places must
        // change together.
        bloomAnim.setOpacity(0.2f);
        addChild(bloomAnim);

        TextAnim copyright = new TextAnim("CopyrightLabel", 0, -28,
          "Copyright \u00a9 Jaldalin.org. All rights reserved.",
          FontDefines.DEFAULT_FONT, 20, AnimObject.Align.Bottom);
        copyright.setTintColor(ColorDefines.ORANGE);
        addChild(copyright);
    }


    /** Performs the bloom animation. */
    public void bloom() {
        // The glow goes from 0.2 to 0.8 opacity over 600; how the last argument is used is up to
        // MutableAnim.
        bloomAnim.bloom(600, 0.2f, 0.8f, 0);
    }


    /** Reverts the visual effects of the bloom animation. */
    public void hideBloom() {
        bloomAnim.setOpacity(0.2f);
    }

} /* LogoAnim */
} /* Rogue.Gfx.Anims */
