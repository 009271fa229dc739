using System;
using System.IO;
using Play;
using Xunit;

// the engine stand-in is one world: tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A new start of the game, its output captured.</summary>
    public abstract class Session : IDisposable
    {
        private readonly TextWriter original = Console.Out;
        private readonly StringWriter output = new StringWriter();

        protected Session()
        {
            Console.SetOut(output);
            Program.boot();
        }

        protected static Player player(int number)
        {
            return UnityEngine.Object.FindObjectOfType<PlayerFactory>().getPlayer(number);
        }

        /// <summary>Types the commands into the start program and returns what it printed.</summary>
        protected string run(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                Program.execute(command);
            }
            return output.ToString().Substring(start);
        }

        public void Dispose()
        {
            Console.SetOut(original);
        }
    }
}
