/*
 * Adds the current locale, the list of locales, the version status and the publish and modified
 * dates to the content model. Each nullable value stays null when it is not set, and
 * ContentModelType is left to the subclasses.
 */
using System;
using System.Collections.Generic;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Models;

public abstract class LocalizableContentModel : ContentModel
{
    public string Locale { get; set; }

    public IEnumerable<string> Locales { get; set; }

    public bool IsLocalizable { get; set; }

    public VersionStatus Status { get; set; }

    public DateTime? StartPublish { get; set; }

    public DateTime? StopPublish { get; set; }

    public bool? IsPendingPublish { get; set; }

    public DateTime? LastModified { get; set; }
}
