// Stand-in for the engine's build-time networking weaver. It puts, at the top of each [Command]
// and [ClientRpc] method of the built game library, a call into the stand-in's Remote class:
//     if (Remote.Command(this, "CmdName", new object[] { args })) return;
// A method that already starts with that call is left as it is, so weaving twice changes nothing.
using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

static class Program
{
    static int Main(string[] args)
    {
        string library = args[0];
        var resolver = new DefaultAssemblyResolver();
        foreach (string folder in args.Skip(1)) resolver.AddSearchDirectory(folder);
        resolver.AddSearchDirectory(Path.GetDirectoryName(library));
        bool symbols = File.Exists(Path.ChangeExtension(library, ".pdb"));
        using (var game = AssemblyDefinition.ReadAssembly(library, new ReaderParameters { ReadWrite = true, ReadSymbols = symbols, AssemblyResolver = resolver }))
        {
            ModuleDefinition module = game.MainModule;
            TypeDefinition remote = module.AssemblyReferences.Where(a => a.Name == "UnityEngine").Select(resolver.Resolve)
                .Single().MainModule.GetType("UnityEngine.Networking.Remote");
            int woven = 0;
            foreach (TypeDefinition type in module.GetTypes())
                foreach (MethodDefinition method in type.Methods.Where(m => m.HasBody))
                {
                    CustomAttribute mark = method.CustomAttributes.FirstOrDefault(a =>
                        a.AttributeType.FullName == "UnityEngine.Networking.CommandAttribute" || a.AttributeType.FullName == "UnityEngine.Networking.ClientRpcAttribute");
                    if (mark == null) continue;
                    // This stub weaves any method that carries either attribute, whatever its
                    // name, unlike Unity's networking weaver, which rejects a [Command] method
                    // whose name does not start with Cmd and a [ClientRpc] method whose name does
                    // not start with Rpc.
                    string kind = mark.AttributeType.Name == "CommandAttribute" ? "Command" : "ClientRpc";
                    MethodReference call = module.ImportReference(remote.Methods.Single(m => m.Name == kind));
                    if (method.Body.Instructions.Any(i => i.OpCode == OpCodes.Call && i.Operand is MethodReference m && m.DeclaringType.FullName == remote.FullName)) continue;
                    Weave(method, call, module);
                    woven++;
                }
            if (woven > 0) game.Write(new WriterParameters { WriteSymbols = symbols });
            Console.WriteLine("weaver: " + woven + " networked methods in " + Path.GetFileName(library));
        }
        return 0;
    }

    static void Weave(MethodDefinition method, MethodReference call, ModuleDefinition module)
    {
        ILProcessor il = method.Body.GetILProcessor();
        Instruction body = method.Body.Instructions[0];
        var prologue = new[]
        {
            il.Create(OpCodes.Ldarg_0),
            il.Create(OpCodes.Ldstr, method.Name),
            il.Create(OpCodes.Ldc_I4, method.Parameters.Count),
            il.Create(OpCodes.Newarr, module.TypeSystem.Object),
        }.ToList();
        for (int i = 0; i < method.Parameters.Count; i++)
        {
            prologue.Add(il.Create(OpCodes.Dup));
            prologue.Add(il.Create(OpCodes.Ldc_I4, i));
            prologue.Add(il.Create(OpCodes.Ldarg, method.Parameters[i]));
            if (method.Parameters[i].ParameterType.IsValueType) prologue.Add(il.Create(OpCodes.Box, method.Parameters[i].ParameterType));
            prologue.Add(il.Create(OpCodes.Stelem_Ref));
        }
        prologue.Add(il.Create(OpCodes.Call, call));
        prologue.Add(il.Create(OpCodes.Brfalse, body));
        prologue.Add(il.Create(OpCodes.Ret));
        foreach (Instruction i in prologue) il.InsertBefore(body, i);
    }
}
