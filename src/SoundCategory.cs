// Sound categories the AudioController picks clips from
public enum SoundCategory
{
    CLICK,
    SCORE
}
