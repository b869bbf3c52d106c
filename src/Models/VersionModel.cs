/*
 * Plain settable record of one content version: id, name, last change, status text, master version
 * id, locale and common-draft and master-branch flags.
 */
using System;

namespace Lanvodex.Translation.Core.Models;

public class VersionModel
{
    public string Id { get; set; }

    public string Name { get; set; }

    public DateTime LastModified { get; set; }

    public string Status { get; set; }

    public int MasterVersionId { get; set; }

    public string Locale { get; set; }

    public bool IsCommonDraft { get; set; }

    public bool IsMasterLanguageBranch { get; set; }
}
