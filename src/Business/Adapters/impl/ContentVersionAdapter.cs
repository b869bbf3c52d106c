/*
 * Exposes an EPiServer ContentVersion through IContentVersion. Each property forwards to the
 * wrapped version on every read, so the values follow that object's current state and are not a
 * snapshot taken at construction.
 */
using System;
using EPiServer.Core;
using EPiServer.DataAbstraction;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

internal class ContentVersionAdapter(ContentVersion contentVersion) : IContentVersion
{
    public DateTime Saved => contentVersion.Saved;

    public bool IsCommonDraft => contentVersion.IsCommonDraft;

    public VersionStatus Status => contentVersion.Status;

    public ContentReference ContentLink => contentVersion.ContentLink;

    public int MasterVersionID => contentVersion.MasterVersionID;

    public string LanguageBranch => contentVersion.LanguageBranch;

    public bool IsMasterLanguageBranch => contentVersion.IsMasterLanguageBranch;
}
