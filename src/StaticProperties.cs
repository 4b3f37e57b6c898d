/*
 * Holds the root dialog identifier and two shared commands: one opens a document's bytes with the
 * default application, the other copies text to the clipboard.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp;

public static class StaticProperties
{
    public const string RootDialogId = "RootDialog";
    
    public static ICommand OpenDocumentCommand { get; } =
        RelayCommand.Create<IDocumentEntity>(OpenDocument, CanOpenDocument);
    
    /// <summary>
    /// Enabled only for an entity whose Document bytes are present.
    /// </summary>
    private static bool CanOpenDocument(IDocumentEntity? documentEntity)
    {
        return documentEntity is { Document: not null };
    }
    
    /// <summary>
    /// Writes the bytes to a randomly named temp file that keeps the document's extension, or uses
    /// '.pdf' when it has none, and lets the shell open it.
    /// </summary>
    private static async Task OpenDocument(IDocumentEntity documentEntity)
    {
        // Extract the extension including the dot (e.g., ".txt")
        var extension = Path.GetExtension(documentEntity.DocumentName);
        
        // Build a temporary file path with the document's extension
        var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + (string.IsNullOrEmpty(extension) ? ".pdf" : extension));
        await File.WriteAllBytesAsync(path, documentEntity.Document!);
        Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
    }
    
    public static ICommand CopyToClipboardCommand { get; } =
        RelayCommand.Create<string?>(CopyToClipboard, CanCopyToClipboard);

    private static Task CopyToClipboard(string? text)
    {
        Clipboard.SetText(text ?? string.Empty);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The command is enabled only for non-empty text.
    /// </summary>
    private static bool CanCopyToClipboard(string? text)
    {
        return !String.IsNullOrEmpty(text);
    }
}
