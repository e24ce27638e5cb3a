/*
 * Tests the validation rules and answer view models on their own, with no app or backend. Each
 * rule's Check is run on blank and padded text, and ValidatableObject is checked for its error
 * list and joined message as its value changes. The rating and short-answer view models are
 * checked for how they turn a PossibleAnswerModel into their own fields and back.
 */
using System;
using MyMedicineApp.Validations;
using MyMedicineApp.ViewModels;
using MyMedicineShared.Models;
using Xunit;

namespace MyMedicine.Tests
{
    /// <summary>
    /// The validation rules and the answer fields that the login, password and survey jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Null, empty and whitespace-only text all count as blank, so only "a" passes.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData("", false)]
        [InlineData("  ", false)]
        [InlineData("a", true)]
        public void IsNotNullOrEmptyRule_RejectsBlankText(string value, bool valid)
        {
            Assert.Equal(valid, new IsNotNullOrEmptyRule<string>().Check(value));
        }

        /// <summary>
        /// Null fails too, and only leading or trailing spaces fail: the inner space in "a b" is
        /// allowed.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData(" a", false)]
        [InlineData("a ", false)]
        [InlineData("a b", true)]
        public void DoesNotContainExtraWhiteSpaceRule_RejectsOuterSpaces(string value, bool valid)
        {
            Assert.Equal(valid, new DoesNotContainExtraWhiteSpaceRule<string>().Check(value));
        }

        [Fact]
        public void ValidatableObject_ListsEachFailingRuleAndJoinsTheirMessages()
        {
            var value = new ValidatableObject<string>();
            value.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Required." });
            value.Validations.Add(new DoesNotContainExtraWhiteSpaceRule<string> { ValidationMessage = "No spaces." });
            // IsValid reads true before any Validate call, even though the null value breaks both
            // rules, so the value is judged only when Validate runs.
            Assert.True(value.IsValid);

            Assert.False(value.Validate());
            // Errors keeps the failing messages in the order the rules were added, and
            // ErrorMessage joins them with Environment.NewLine.
            Assert.Equal(new[] { "Required.", "No spaces." }, value.Errors);
            Assert.Equal("Required." + Environment.NewLine + "No spaces.", value.ErrorMessage);

            // " a" is not blank but has an outer space, so only the second rule's message remains.
            value.Value = " a";
            Assert.False(value.Validate());
            Assert.Equal("No spaces.", value.ErrorMessage);

            value.Value = "a";
            Assert.True(value.Validate());
            Assert.Empty(value.Errors);
            // With no failing rule, ErrorMessage is the empty string rather than null.
            Assert.Equal(string.Empty, value.ErrorMessage);
        }

        [Fact]
        public void RatingAnswer_ReadsNumbersAndKeepsItsRatingOtherwise()
        {
            var question = new QuestionModel { QuestionType = new QuestionTypeModel { Restriction = new RestrictonModel { Min = 0, Max = 10, Step = 2 } } };
            // The text "6" is parsed into Rating 6, and StepValue comes from the restriction's
            // Step of 2.
            var rating = new RatingAnswerViewModel(question, new PossibleAnswerModel { AnswerText = "6" });
            Assert.Equal(6, rating.Rating.Value);
            Assert.Equal(2, rating.StepValue);

            // A non-number and then null leave the rating at 6, and reading PossibleAnswer back
            // gives "6" tied to the question passed to the constructor.
            rating.PossibleAnswer = new PossibleAnswerModel { AnswerText = "many" };
            rating.PossibleAnswer = null;

            Assert.Equal("6", rating.PossibleAnswer.AnswerText);
            Assert.Same(question, rating.PossibleAnswer.Question);
        }

        [Fact]
        public void ShortAnswer_TrimsItsTextAndStartsEmpty()
        {
            var answer = new ShortAnswerViewModel(new QuestionModel());
            Assert.Equal(string.Empty, answer.PossibleAnswer.AnswerText);

            // The setter trims the text it gives back, while ShortAnswer keeps the untrimmed
            // input.
            answer.PossibleAnswer = new PossibleAnswerModel { AnswerText = "  a fall  " };

            Assert.Equal("a fall", answer.PossibleAnswer.AnswerText);
            Assert.Equal("  a fall  ", answer.ShortAnswer.Value);
        }
    }
}
