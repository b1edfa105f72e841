// How MgrLevel brings in the next scene: fading in by itself, or waiting for the scene's FadeScene.FadeIn().
public enum LoadType
{
    LoadingCacheStreamFadeAsync,
    LoadingCacheStreamFadeInAsync
}
