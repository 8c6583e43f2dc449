/*
 * Maps each circle box type to the hex color, text color and letter shown for it, depending on the
 * game mode. The per-mode GetHex picks a palette by mode and falls back to the mode-free palette
 * for any mode it does not test. GetColor and AllColors parse those hex strings into Unity colors,
 * so changing a palette here changes both the box tint and the explosion colors.
 */
using UnityEngine;

static class CircleBoxTypeExtension {
    /// <summary>
    /// Mode-free palette for A, B, X and Y; any other type value, such as ANY, gets white.
    /// </summary>
    public static string GetHex(this CircleBoxType circleBoxType) {
        switch (circleBoxType) {
            case CircleBoxType.A:
                return "#F3AF2E";
            case CircleBoxType.B:
                return "#ED1D29";
            case CircleBoxType.X:
                return "#025AC9";
            case CircleBoxType.Y:
                return "#00A97A";
            default:
                break;
        }

        return "#FFFFFF";
    }

    /// <summary>
    /// NoColor and Shapes give one color for every type, while MonoChrome, Poker, PokerTwo and
    /// NoLetters have their own four-entry palettes; a type missing from those switches, such as
    /// ANY, breaks out and gets the white at the end.
    /// </summary>
    public static string GetHex(this CircleBoxType circleBoxType, MatchGame.Mode gameMode) {
        if (gameMode == MatchGame.Mode.MonoChrome) {
            switch (circleBoxType) {
                case CircleBoxType.A:
                    return "#dcdcdc"; //light gray
                case CircleBoxType.B:
                    return "#969696"; //medium gray
                case CircleBoxType.X:
                    return "#646464"; //dark gray
                case CircleBoxType.Y:
                    return "#282828"; //almost black
                default:
                    break;
            }
        } else if (gameMode == MatchGame.Mode.NoColor) {
            return "#C653FF"; //ultraviolet
        } else if (gameMode == MatchGame.Mode.Poker) {
            switch (circleBoxType) {
                case CircleBoxType.A:
                    return "#8F1919"; //red
                case CircleBoxType.B:
                    return "#252525"; //black
                case CircleBoxType.X:
                    return "#C82828"; // reddish/pink
                case CircleBoxType.Y:
                    return "#3F3F3F"; //after black
                default:
                    break;
            }
        } else if (gameMode == MatchGame.Mode.PokerTwo) {
            // PokerTwo uses only two colors: A and X share one hex and B and Y share another, so
            // color alone cannot tell A from X or B from Y.
            switch (circleBoxType) {
                case CircleBoxType.A:
                    return "#8F1919";
                case CircleBoxType.B:
                    return "#252525";
                case CircleBoxType.X:
                    return "#8F1919";
                case CircleBoxType.Y:
                    return "#252525";
                default:
                    break;
            }
        } else if (gameMode == MatchGame.Mode.Shapes) {
            return "#373737";
        } else if (gameMode == MatchGame.Mode.NoLetters) {
            switch (circleBoxType) {
                case CircleBoxType.A:
                    return "#73C557"; //green
                case CircleBoxType.B:
                    return "#C3648E"; //pink
                case CircleBoxType.X:
                    return "#5380BE"; //blue
                case CircleBoxType.Y:
                    return "#DB373E"; //red
                default:
                    break;
            }
        } else {
            // Every mode not tested above uses the mode-free palette.
            return CircleBoxTypeExtension.GetHex(circleBoxType);
        }

        return "#FFFFFF";
    }

    /// <summary>
    /// Parses the mode's hex string into a Color and discards the parse result, so the color
    /// depends on each hex above being valid. For example, A in Poker gives "#8F1919", which parses
    /// to about (0.56, 0.10, 0.10, 1).
    /// </summary>
    public static Color GetColor(this CircleBoxType circleBoxType, MatchGame.Mode gameMode) {
        Color color = new Color();
        ColorUtility.TryParseHtmlString(CircleBoxTypeExtension.GetHex(circleBoxType, gameMode), out color);
        return color;
    }

    /// <summary>
    /// Only Shapes mode tints the box text per type; every other mode returns white whatever the
    /// type.
    /// </summary>
    public static Color GetTextColor(this CircleBoxType circleBoxType, MatchGame.Mode gameMode) {
        if (gameMode == MatchGame.Mode.Shapes) {
            Color color = new Color();
            switch (circleBoxType) {
                case CircleBoxType.A:
                    ColorUtility.TryParseHtmlString("#E3567D", out color);
                    break;
                case CircleBoxType.B:
                    ColorUtility.TryParseHtmlString("#0CE79F", out color);
                    break;
                case CircleBoxType.X:
                    ColorUtility.TryParseHtmlString("#4FACFE", out color);
                    break;
                case CircleBoxType.Y:
                    ColorUtility.TryParseHtmlString("#DB373E", out color);
                    // Unlisted types keep the default Color, which is fully transparent black, so
                    // their text is not visible.
                    break;
            }
            return color;
        } else {
            return Color.white;
        }
    }

    public static string GetCharacter(this CircleBoxType circleBoxType, MatchGame.Mode gameMode) {
        // These four modes show no letter on any box. Every other mode shows the type's letter,
        // and any type other than A, B, X or Y gets an empty string.
        if (gameMode == MatchGame.Mode.NoLetters || gameMode == MatchGame.Mode.Poker || gameMode == MatchGame.Mode.PokerTwo || gameMode == MatchGame.Mode.Shapes) {
            return string.Empty;
        } else {
            switch (circleBoxType) {
                case CircleBoxType.A:
                    return "A";
                case CircleBoxType.B:
                    return "B";
                case CircleBoxType.X:
                    return "X";
                case CircleBoxType.Y:
                    return "Y";
                default:
                    break;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// The order is A, B, X, Y. CirclePanelController uses this array when a box is ANY, so its
    /// explosion shows all four colors of the mode.
    /// </summary>
    public static Color[] AllColors(MatchGame.Mode gameMode) {
        return new Color[4]{ GetColor(CircleBoxType.A, gameMode), GetColor(CircleBoxType.B, gameMode), GetColor(CircleBoxType.X, gameMode), GetColor(CircleBoxType.Y, gameMode)};
    }
}
