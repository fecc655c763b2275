// Part of the engine stand-in: the host and the tests drive the frame loop and reach the stand-in's internal hooks.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("host")]
[assembly: InternalsVisibleTo("Platform")]
[assembly: InternalsVisibleTo("Game.Tests")]
