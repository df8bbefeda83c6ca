/*
 * Adds OpenAPI security requirements to an operation from the first AuthorizeAttribute in its
 * endpoint metadata, one per listed authentication scheme, falling back to the default scheme
 * resolved at construction. Operations without the attribute are left unchanged.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace EndpointMapper.OpenApi;

public sealed class AuthenticationRequirementOperationFilter : IOperationFilter
{
    private readonly string? _defaultScheme;
    
    public AuthenticationRequirementOperationFilter(IAuthenticationSchemeProvider schemeProvider)
    {
        // Blocks on the async lookup once, so the default is fixed for this filter's lifetime; it
        // is null when no default authenticate scheme is registered.
        var defaultAuthenticationScheme = schemeProvider.GetDefaultAuthenticateSchemeAsync().GetAwaiter().GetResult();
        _defaultScheme = defaultAuthenticationScheme?.Name;
    }

    public void Apply(OpenApiOperation operation, OperationFilterContext context)
    {
        var authorizeAttribute = context.ApiDescription.ActionDescriptor.EndpointMetadata
            .OfType<AuthorizeAttribute>()
            .FirstOrDefault();
        
        if (authorizeAttribute is null)
            return;

        // Each of the comma-separated AuthenticationSchemes is an alternative requirement.
        var schemes = (authorizeAttribute.AuthenticationSchemes ?? _defaultScheme ?? "")
            .Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);

        // For "Bearer, ApiKey" this adds two separate requirements, either of which satisfies the
        // operation; an empty scheme list adds nothing.
        foreach (var scheme in schemes)
        {
            var securityScheme = new OpenApiSecurityScheme
            {
                Reference = new OpenApiReference
                {
                    Type = ReferenceType.SecurityScheme,
                    Id = scheme
                }
            };
        
            // An empty scope list requires the scheme alone, with no scopes.
            operation.Security.Add(
                new OpenApiSecurityRequirement { [securityScheme] = Array.Empty<string>() });
        }
    }
}
