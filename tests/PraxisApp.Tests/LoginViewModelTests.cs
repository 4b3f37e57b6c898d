/*
 * Tests LoginViewModel without a database: LoginCommand hands the Username and its command
 * parameter, as the password, to the Login handler. ShowError turns off when the handler returns
 * true, and turns on when it returns false or throws. The command runs unawaited, so the results
 * are polled for with DatabaseFixture.WaitUntil.
 */
using PraxisApp.Views;

namespace PraxisApp.Tests;

public class LoginViewModelTests
{
    [Fact]
    public async Task LoginCommandHandsOnTheCredentialsAndClearsTheErrorOnSuccess()
    {
        var viewModel = new LoginViewModel { Username = "anna", ShowError = true };
        (string User, string Password) received = default;
        viewModel.Login += (user, password) =>
        {
            received = (user, password);
            return Task.FromResult(true);
        };

        // The password comes in as the command parameter.
        viewModel.LoginCommand.Execute("geheim");

        await DatabaseFixture.WaitUntil(() => !viewModel.ShowError);
        Assert.Equal(("anna", "geheim"), received);
    }

    [Fact]
    public async Task ARefusedOrFailingLoginShowsTheError()
    {
        var refused = new LoginViewModel { Username = "anna" };
        refused.Login += (_, _) => Task.FromResult(false);
        refused.LoginCommand.Execute("falsch");
        await DatabaseFixture.WaitUntil(() => refused.ShowError);

        var failing = new LoginViewModel { Username = "anna" };
        // An exception from the handler must end in the same error state as a refusal.
        failing.Login += (_, _) => throw new InvalidOperationException("Server nicht erreichbar");
        failing.LoginCommand.Execute("geheim");
        await DatabaseFixture.WaitUntil(() => failing.ShowError);
    }
}
