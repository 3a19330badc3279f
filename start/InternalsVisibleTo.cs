// The tests join the program as the start does: through its Host, scene table and clip events.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]
