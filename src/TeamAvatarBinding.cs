/*
 * Binds a numeric string to a two-layer team avatar. The back sprite is picked from the first
 * digit and the front sprite from the second, and both can be resized.
 */
using UnityEngine;

public class TeamAvatarBinding : NGUITextBinding
{
    public UISprite sprite_F;
    public UISprite sprite_B;

    public string format = "{0}";
    public bool makePixelPerfect = true;
    public float scale = 1.0f;

    protected override void ApplyNewValue(string newValue)
    {
        if (sprite_F != null && sprite_B != null && !string.IsNullOrEmpty(newValue))
        {
            // int.Parse throws on non-numeric text. Only values 11..99 go on, and the digits are
            // taken by position from the string: "37" gives Team_B_3 and Team_F_7.
            int index = int.Parse(newValue);
            if (index >= 11 && index <= 99)
            {
                sprite_B.spriteName = "Team_B_" + newValue.Substring(0, 1);
                sprite_F.spriteName = "Team_F_" + newValue.Substring(1, 1);

                if (makePixelPerfect)
                {
                    // Scale is reset first. Each sprite is then sized to its native pixels and
                    // multiplied by scale, so 40x40 at 1.5 becomes 60x60.
                    gameObject.transform.localScale = Vector3.one;
                    sprite_F.MakePixelPerfect();
                    sprite_F.width = Mathf.RoundToInt(sprite_F.width * scale);
                    sprite_F.height = Mathf.RoundToInt(sprite_F.height * scale);

                    sprite_B.MakePixelPerfect();
                    sprite_B.width = Mathf.RoundToInt(sprite_B.width * scale);
                    sprite_B.height = Mathf.RoundToInt(sprite_B.height * scale);
                }
            }
        }
    }
}
