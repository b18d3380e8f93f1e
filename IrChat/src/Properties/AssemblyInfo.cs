using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("IrChat.Tests")]
