namespace Host
{
    public static partial class Scenes
    {
        static void EasyTouchDemo() { }
        static void SdkPanel() { }
    }
}
