/*
 * Polls a condition every 20 ms on the calling thread and fails the test once a false check comes
 * after the deadline, which is ten seconds by default.
 */
using System;
using System.Threading;
using Xunit;

namespace Box2015App.Tests
{
    internal static class Wait
    {
        public static void Until(Func<bool> condition, int seconds = 10)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "The condition did not hold in time");
                Thread.Sleep(20);
            }
        }
    }
}
