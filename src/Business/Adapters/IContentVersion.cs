/*
 * Read-only view of one stored content version. It exposes when the version was saved, its status,
 * its language branch and a link to its content.
 */
using System;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface IContentVersion
{
    DateTime Saved { get; }
    bool IsCommonDraft { get; }
    VersionStatus Status { get; }
    ContentReference ContentLink { get; }
    int MasterVersionID { get; }
    string LanguageBranch { get; }
    bool IsMasterLanguageBranch { get; }
}
