// Stand-in for the generated On.RoR2 hooks: the game's patcher runs each hooked method through them.
using System.Collections.Generic;

namespace On.RoR2
{
    public static class SurvivorCatalog
    {
        public delegate void orig_Init();
        public delegate void hook_Init(orig_Init orig);

        static readonly List<hook_Init> hooks = new();

        public static event hook_Init Init { add => hooks.Add(value); remove => hooks.Remove(value); }

        // Each hook gets the next one as orig; the last gets the method's own body.
        internal static void Run(orig_Init own, int index = 0)
        {
            if (index == hooks.Count) own();
            else hooks[index](() => Run(own, index + 1));
        }
    }
}
