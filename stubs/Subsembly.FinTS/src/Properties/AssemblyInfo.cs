// Part of the Subsembly.FinTS stand-in written for this project (not the real library): its forms
// part marks a contact whose synchronisation failed.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Subsembly.FinTS.Forms")]
