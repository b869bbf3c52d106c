/*
 * Exception that only passes its message to the base class.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Services;

public class BlockNotContentException : Exception
{
    public BlockNotContentException(string message)
        : base(message)
    {
    }
}
