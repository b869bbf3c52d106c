/*
 * Plain settable record of a project's id, name, status text and creation time.
 */
using System;

namespace Lanvodex.Translation.Core.Models;

public class ProjectModel
{
    public int Id { get; set; }

    public string Name { get; set; }

    public string Status { get; set; }

    public DateTime Created { get; set; }
}
