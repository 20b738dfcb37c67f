namespace YoutubeProject
{
    public static class GlobalClass
    {
        /// <summary>
        /// True until a valid registration key is seen.
        /// </summary>
        public static bool isTrial = true;
    }
}
