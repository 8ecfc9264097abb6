/*
 * Declares opening the login, onboarding, agreements and messages startup pages, and an observable
 * that reports each completed page as a StartupPageType.
 */
using System;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IStartupPagesManager
    {
        IObservable<StartupPageType> WhenPageCompleted { get; }

        Task OpenLoginViewAsync();
        Task ShowOnboardingAsync();
        Task ShowAgreementsAsync();
        Task ShowMessagesAsync();
    }

    public enum StartupPageType
    {
        Login,
        Agreements,
        Onboarding,
        Messages

    }
}
