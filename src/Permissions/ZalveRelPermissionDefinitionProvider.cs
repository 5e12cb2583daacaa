/*
 * Defines one ZalveRel group with four entity permissions, each with Create, Update and Delete
 * children named by suffix, such as ZalveRel.PHCOrder.Delete, for 16 names in all.
 */
using Volo.Abp.Authorization.Permissions;

namespace Zalvotia.Ics.ZalveRel.Permissions;

public class ZalveRelPermissionDefinitionProvider : PermissionDefinitionProvider
{
    public override void Define(IPermissionDefinitionContext context)
    {
        var group = context.AddGroup("ZalveRel");
        foreach (var name in new[] { "ZalveRel.PHCSteamingData", "ZalveRel.PHCStretchClient", "ZalveRel.PHCStretchData", "ZalveRel.PHCOrder" })
        {
            var permission = group.AddPermission(name);
            permission.AddChild(name + ".Create");
            permission.AddChild(name + ".Update");
            permission.AddChild(name + ".Delete");
        }
    }
}
