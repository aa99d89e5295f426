// Stand-in for Volo.Abp.AspNetCore.Mvc's auto API controllers: every ApplicationService of the
// given assembly is served as a controller under api/app/{service name less AppService, kebab-case}.
// Get/Select answer GET, Create POST, Update PUT, Delete DELETE; an id parameter is /{id}; the rest
// of the method name, less Async, is a last segment; a DTO comes from the JSON body on POST and PUT.
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.AspNetCore.Mvc;

public static class ConventionalControllerExtensions
{
    public static IMvcBuilder AddConventionalControllers(this IMvcBuilder mvc, Assembly assembly)
    {
        mvc.AddApplicationPart(assembly)
            .ConfigureApplicationPartManager(manager => manager.FeatureProviders.Add(new ApplicationServiceControllerFeatureProvider()));
        mvc.Services.Configure<MvcOptions>(options => options.Conventions.Add(new ApplicationServiceRouteConvention()));
        mvc.Services.Replace(ServiceDescriptor.Transient<IControllerActivator, ApplicationServiceControllerActivator>());
        return mvc;
    }
}

public class ApplicationServiceControllerFeatureProvider : ControllerFeatureProvider
{
    protected override bool IsController(TypeInfo typeInfo)
    {
        return typeInfo.IsPublic && !typeInfo.IsAbstract && typeof(ApplicationService).IsAssignableFrom(typeInfo);
    }
}

public class ApplicationServiceRouteConvention : IApplicationModelConvention
{
    private static readonly (string Prefix, string Verb)[] Verbs =
        { ("Get", "GET"), ("Select", "GET"), ("Create", "POST"), ("Update", "PUT"), ("Delete", "DELETE") };

    public void Apply(ApplicationModel application)
    {
        foreach (var controller in application.Controllers.Where(c => typeof(ApplicationService).IsAssignableFrom(c.ControllerType)))
        {
            var serviceName = Kebab(Regex.Replace(controller.ControllerType.Name, "AppService$", ""));
            foreach (var action in controller.Actions)
            {
                var name = Regex.Replace(action.ActionMethod.Name, "Async$", "");
                var (prefix, verb) = Verbs.FirstOrDefault(v => name.StartsWith(v.Prefix));
                var template = "api/app/" + serviceName;
                if (action.Parameters.Any(p => p.ParameterName == "id"))
                {
                    template += "/{id}";
                }

                var rest = name.Substring(prefix?.Length ?? 0);
                if (rest.Length > 0)
                {
                    template += "/" + Kebab(rest);
                }

                foreach (var parameter in action.Parameters.Where(p => verb is "POST" or "PUT" && p.ParameterType.IsClass && p.ParameterType != typeof(string)))
                {
                    parameter.BindingInfo = new BindingInfo { BindingSource = BindingSource.Body };
                }

                var selector = action.Selectors[0];
                selector.AttributeRouteModel = new AttributeRouteModel(new RouteAttribute(template));
                selector.ActionConstraints.Add(new HttpMethodActionConstraint(new[] { verb ?? "POST" }));
            }
        }
    }

    private static string Kebab(string name)
    {
        return Regex.Replace(name, "(?<!^)([A-Z])", "-$1").ToLowerInvariant();
    }
}

/// <summary>
/// Creates application services from the request's scope and hands them the lazy service provider
/// that ABP's property injection would set.
/// </summary>
public class ApplicationServiceControllerActivator : IControllerActivator
{
    public object Create(ControllerContext context)
    {
        var services = context.HttpContext.RequestServices;
        var controller = services.GetRequiredService(context.ActionDescriptor.ControllerTypeInfo.AsType());
        if (controller is ApplicationService applicationService)
        {
            applicationService.LazyServiceProvider = services.GetRequiredService<IAbpLazyServiceProvider>();
        }

        return controller;
    }

    public void Release(ControllerContext context, object controller)
    {
    }
}
