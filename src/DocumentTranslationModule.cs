using Autofac;

namespace DeepL.Models.DocumentTranslation
{
    /// <summary>
    /// The library's registrations. The caller registers its own IDocumentTranslate,
    /// IGlossaryRequester, IPrivacyPolicyConfirm, ILogger, IEventPublisher, IStopwatch, IFileSystem,
    /// IHaveMainScheduler and IHaveBackgroundScheduler.
    /// </summary>
    public class DocumentTranslationModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<DocumentScheduler>().As<IDocumentScheduler>().SingleInstance();
            builder.RegisterType<DocumentSchedulerSettings>().As<IDocumentSchedulerSettings>().SingleInstance();
            builder.RegisterType<DocumentSchedulerSettingsConstant>().As<IDocumentSchedulerSettingsConstant>().SingleInstance();
            builder.RegisterType<SupportedFileExtensions>().As<ISupportedFileExtensions>().SingleInstance();
        }
    }
}
