// Stand-in for the auto API controllers of Volo.Abp.AspNetCore.Mvc, not served here.
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.AspNetCore.Mvc;

public static class ConventionalControllerExtensions
{
    public static void MapConventionalControllers(this IEndpointRouteBuilder endpoints, Assembly assembly)
    {
        foreach (var type in assembly.GetTypes().Where(type => !type.IsAbstract && type.IsSubclassOf(typeof(ApplicationService))))
        {
            var route = "/api/app/" + type.Name.RemovePostFix("AppService").ToKebabCase();
            // This stub routes only these five CRUD methods, whereas ABP's auto API controllers
            // expose every public method of an application service and choose verbs from name
            // prefixes.
            foreach (var (verb, path, name) in new[]
                     {
                         ("GET", "/{id}", "Get"), ("GET", "", "GetList"), ("POST", "", "Create"), ("PUT", "/{id}", "Update"), ("DELETE", "/{id}", "Delete")
                     })
            {
                var method = type.GetMethod(name + "Async");
                endpoints.MapMethods(route + path, [verb], context => InvokeAsync(context, method));
            }
        }
    }

    private static async Task InvokeAsync(HttpContext context, MethodInfo method)
    {
        var request = context.Request;
        var values = new ConfigurationBuilder()
            .AddInMemoryCollection(request.Query.ToDictionary(pair => pair.Key, pair => pair.Value.ToString()))
            .AddInMemoryCollection(request.RouteValues.ToDictionary(pair => pair.Key, pair => pair.Value.ToString()))
            .Build();
        var arguments = new List<object>();
        foreach (var parameter in method.GetParameters())
        {
            var type = parameter.ParameterType;
            arguments.Add(parameter.Name == "id" ? values.GetValue(type, "id")
                : request.Method == "GET" ? values.Get(type) ?? Activator.CreateInstance(type)
                : await request.ReadFromJsonAsync(type));
        }
        try
        {
            var result = (Task)method.Invoke(context.RequestServices.GetRequiredService(method.ReflectedType), arguments.ToArray());
            await result;
            if (method.ReturnType.IsGenericType)
            {
                await context.Response.WriteAsJsonAsync((object)((dynamic)result).Result);
            }
        }
        catch (EntityNotFoundException)
        {
            context.Response.StatusCode = 404;
        }
        catch (AbpAuthorizationException)
        {
            context.Response.StatusCode = context.User.Identity.IsAuthenticated ? 403 : 401;
        }
    }
}
