using System;

namespace Incise.LabClient.Data
{
    /// <summary>
    /// Writes to the Errors table.
    /// </summary>
    public static class ErrorsDALC
    {
        /// <summary>
        /// Stores one error under a new id, dated now.
        /// </summary>
        public static void Create(string moduleName, string moduleVersion, string description)
        {
            InciseDatabase.Execute(
                "INSERT INTO Errors (ErrorId, ModuleName, ModuleVersion, Description, DateRaised) " +
                "VALUES (@errorId, @moduleName, @moduleVersion, @description, @dateRaised)",
                "@errorId", Guid.NewGuid().ToString(),
                "@moduleName", moduleName,
                "@moduleVersion", moduleVersion,
                "@description", description,
                "@dateRaised", DateTime.Now);
        }
    }
}
