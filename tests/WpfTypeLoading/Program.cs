// Test tool: writes IL-only, any-CPU copies of WPF's managed assemblies (taken from the Windows desktop runtime
// package) with their native module initialisers emptied. The tests only load view types through module
// registrations; no WPF object is ever created, so nothing of WPF runs.
using Mono.Cecil;
using Mono.Cecil.Cil;

var source = args[0];
var target = args[1];
Directory.CreateDirectory(target);
var resolver = new DefaultAssemblyResolver();
resolver.AddSearchDirectory(source);

foreach (var name in args.Skip(2))
{
    using var module = ModuleDefinition.ReadModule(Path.Combine(source, name + ".dll"), new ReaderParameters { AssemblyResolver = resolver });
    var initializer = module.GetType("<Module>")?.Methods.FirstOrDefault(m => m.Name == ".cctor");
    if (initializer != null)
    {
        initializer.Body.Instructions.Clear();
        initializer.Body.ExceptionHandlers.Clear();
        initializer.Body.Variables.Clear();
        initializer.Body.GetILProcessor().Emit(OpCodes.Ret);
    }

    module.Architecture = TargetArchitecture.I386;
    module.Attributes = ModuleAttributes.ILOnly;
    module.Write(Path.Combine(target, name + ".dll"));
}
