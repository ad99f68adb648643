#:project ../src/XBOX360_ISO_Extract/XBOX360_ISO_Extract.csproj
#:property PublishAot=false
// Shows an Iso as a list and a property grid show it.
// dotnet run examples/ShowIso.cs -- /path/to/image.iso [folder-name]
using System;
using System.ComponentModel;
using XBOX360_ISO_Extract;

Iso iso = new Iso(args[0], args.Length > 1 ? args[1] : "");
Console.WriteLine($"In a list: {iso}");
foreach(PropertyDescriptor property in TypeDescriptor.GetProperties(iso))
{
	Console.WriteLine($"[{property.Category}] {property.Name} ({property.Description}) = {property.GetValue(iso)}{(property.IsReadOnly ? ", read-only" : "")}");
}
