/*
 * Copies a SiteDefinition's id, name, URL, start page and host names into get-only values fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Web;

namespace Lanvodex.Translation.Core.Models;

public class SiteDefinitionModel
{
    public SiteDefinitionModel(SiteDefinition siteDefinition)
    {
        Id = siteDefinition.Id;
        Name = siteDefinition.Name;
        // SiteUrl and StartPage stay null when the definition has none; StartPage keeps the
        // reference's ToString text.
        SiteUrl = siteDefinition.SiteUrl?.AbsoluteUri;
        StartPage = siteDefinition.StartPage?.ToString();
        // Hosts becomes an empty list, never null, when the definition has no host collection.
        Hosts = siteDefinition.Hosts?.Select(x => x.Name).ToList() ?? new List<string>();
    }

    public Guid Id { get; }

    public string Name { get; }

    public string? SiteUrl { get; }

    public string? StartPage { get; }

    public IEnumerable<string> Hosts { get; }
}
