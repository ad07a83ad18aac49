using System;

namespace Example
{
    /// <summary>The host: does Unity's part.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Keep Jumping host");
            return 0;
        }
    }
}
