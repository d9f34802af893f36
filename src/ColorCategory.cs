// UI colour categories, each given a colour in GameController.UIColors
public enum ColorCategory
{
    BACKGROUND,
    BUTTON,
    PANEL,
    TEXT,
    TEXT_HIGHLIGHT,
    DANGER,
    WARNING,
    INFO,
    SUCCESS
}
