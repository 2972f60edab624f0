/*
 * Holds one document's translation job: the source path, the target file and language, the
 * formality, the termbase choice, the server Id and Key, and a status. The constructor derives the
 * folder, display name and extension from the source path. Status and DetectedSourceLanguage go
 * through SetAndRaisePropertyChanged so that bound views update, while the other settable members
 * raise no notification.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DeepL.Models.DocumentTranslation.Formality;
using DeepL.Utilities.Presentation;

namespace DeepL.Models.DocumentTranslation
{
    [DataObject]
    [ImmutableObject(false)]
    public class Document : NotifyPropertyChangedBase
    {
        /// <summary>
        /// A new document starts as Waiting until a scheduler sets its status.
        /// </summary>
        DocumentStatus status = DocumentStatuses.Waiting();

        CultureInfo detectedSourceLanguage;
        /// <summary>
        /// Id and Key are filled in after upload; status polling needs both of them to build a key
        /// for the server.
        /// </summary>
        [Bindable(BindableSupport.No)]
        public string Id { get; set; }

        [Bindable(BindableSupport.No)]
        public string Key { get; set; }

        public string FileName { get; }

        public string Extension { get; }

        public string SourceFolder { get; }

        public string TargetFileName { get; }

        public CultureInfo TargetLanguage { get; }

        public DocTransFormality Formality { get; }

        public DateTimeOffset Time { get; }

        public string DisplayName { get; }

        public Guid? TermbaseId { get; set; }

        public int? TermbaseDictionaryId { get; set; }

        public CultureInfo DetectedSourceLanguage
        {
            get => detectedSourceLanguage;
            set => SetAndRaisePropertyChanged(ref detectedSourceLanguage, value);
        }

        public Document(string fileName, CultureInfo targetLanguage, DateTimeOffset time, string targetFilename, DocTransFormality formality ,Guid? termbaseId = null)
        {
            TargetFileName = targetFilename;
            FileName = fileName;
            TargetLanguage = targetLanguage;
            Time = time;
            Formality = formality;
            TermbaseId = termbaseId;

            // GetDirectoryName gives null for a root path, so SourceFolder falls back to an empty
            // string.
            SourceFolder = System.IO.Path.GetDirectoryName(fileName) ?? string.Empty;
            DisplayName = System.IO.Path.GetFileName(fileName);
            Extension = GetExtension(DisplayName);
        }

        public DocumentStatus Status
        {
            get => status;
            set => SetAndRaisePropertyChanged(ref status, value);
        }

        public static string GetExtension(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // The dot is trimmed and the case lowered, so "C:\docs\Report.PDF" gives "pdf"; a
                // name with no extension gives an empty string.
                return System.IO.Path.GetExtension(path).TrimStart('.').ToLowerInvariant();
            }
            
            return string.Empty;
        }
    }
}
