//MonoDevelop's default namespace for our scripts (RROverseerScript imports it).  Nothing of ours lives in it any more,
//but the namespace must exist for that using to resolve.
namespace AssemblyCSharp {
}
