/*
 * Builds the fixed general-information content about osteoporosis as a list of expandable entries.
 * The constructor calls one builder method per topic in display order and adds each result to
 * EntryModels. Each builder returns a new EntryModel with an Id that matches its position, a
 * title, and a list of SectionModels whose Text holds paragraphs. Some sections are marked as
 * headers and carry a supplemental bullet list or table. Because the builders are public and
 * create fresh objects, calling one again yields a separate copy, not the instance held in the
 * list.
 */
using MyMedicineApp.Validations;
using System.Collections.Generic;

namespace MyMedicineApp.Models
{
    public class GeneralInformationModel
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so the Add calls below always
        /// have a list to append to.
        /// </summary>
        public List<EntryModel> EntryModels { get; set; } = new List<EntryModel>();

        /// <summary>
        /// Runs all nine builders once per instance. Each new GeneralInformationModel therefore
        /// holds its own entries and its own IsExpanded objects, and expanding an entry in one
        /// instance leaves another instance untouched.
        /// </summary>
        public GeneralInformationModel()
        {
            // The order of these calls sets the order of EntryModels. Each builder assigns an Id
            // from 0 to 8 equal to the index it lands at, so EntryModels[i].Id equals i;
            // reordering these lines without changing the Ids breaks that match.
            EntryModels.Add(Overview());
            EntryModels.Add(WhatIsBone());
            EntryModels.Add(RiskFactors());
            EntryModels.Add(Prevention());
            EntryModels.Add(Symptoms());
            EntryModels.Add(Detection());
            EntryModels.Add(Treatment());
            EntryModels.Add(FallPrevention());
            EntryModels.Add(MoreInformation());
        }

        /// <summary>
        /// Builds entry 0, the introduction. It is the only entry that starts expanded, and it
        /// holds a single section of plain text with no header flag and no supplemental content.
        /// </summary>
        public EntryModel Overview()
        {
            // The initializer replaces the ValidatableObject created by EntryModel's own field
            // initializer with one whose Value is true. This entry therefore opens expanded, while
            // every other entry keeps the default false.
            return new EntryModel
            {
                Id = 0,
                Title = "Overview",
                IsExpanded = new ValidatableObject<bool> { Value = true },
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // Sentences are concatenated with a carriage-return line-feed pair between
                        // them, so one SectionModel holds a whole multi-line paragraph. The space
                        // before each break stays part of the string. The other entries use the
                        // same pattern.
                        Text = "Osteoporosis, or porous bone, is a disease characterized by low bone mass and structural deterioration of bone tissue, leading to bone fragility and an increased risk of fractures of the hip, spine, and wrist. " +
                                "\r\nMen as well as women are affected by osteoporosis, a disease that can be prevented and treated. " +
                                "\r\nIn the United States, more than 53 million people either already have osteoporosis or are at high risk due to low bone mass."
                    }
                }
            };
        }

        /// <summary>
        /// Builds entry 1 as four plain paragraph sections. None of them sets IsSectionHeader or
        /// Supplemental, so the flag is false and the supplemental content is null for all four,
        /// and IsExpanded keeps its default false.
        /// </summary>
        public EntryModel WhatIsBone()
        {
            return new EntryModel
            {
                Id = 1,
                Title = "What is Bone?",
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // Each section covers one step of the explanation: what bone is made of,
                        // why that makes it strong, how bone is replaced over a lifetime, and how
                        // loss leads to the disease. Splitting them into separate SectionModels
                        // lets each be laid out as its own block.
                        Text = "Bone is living, growing tissue. " +
                                "\r\nIt is made mostly of collagen, a protein that provides a soft framework, and calcium phosphate, a mineral that adds strength and hardens the framework."
                    },
                    new SectionModel
                    {
                        Text = "This combination of collagen and calcium makes bone both flexible and strong, which in turn helps bone to withstand stress. " +
                                "\r\nMore than 99 percent of the body’s calcium is contained in the bones and teeth. " +
                                "\r\nThe remaining 1 percent is found in the blood."
                    },
                    new SectionModel
                    {
                        Text = "Throughout one’s lifetime, old bone is removed and new bone is added to the skeleton. " +
                                "\r\nDuring childhood and teenage years, new bone is added faster than old bone is removed. " +
                                "\r\nAs a result, bones become larger, heavier, and denser. " +
                                "\r\nBone formation outpaces resorption until peak bone mass (maximum bone density and strength) is reached, typically by the late 20s. " +
                                "\r\nAfter that time, bone resorption slowly begins to exceed bone formation."
                    },
                    new SectionModel
                    {
                        Text = "For women, bone loss is fastest in the first few years after menopause, and it continues into the postmenopausal years. " +
                                "\r\nOsteoporosis – which mainly affects women but may also affect men – will develop when bone loss occurs too quickly or when bone formation occurs too slowly. " +
                                "\r\nOsteoporosis is more likely to develop if you did not reach optimal peak bone mass during your bone-building years."
                    },
                }
            };
        }

        /// <summary>
        /// Builds entry 2. A plain introductory paragraph is followed by two header sections, each
        /// pairing a heading in Text with a BulletPoints&lt;string&gt; list in Supplemental: five
        /// items under the first heading and seven under the second.
        /// </summary>
        public EntryModel RiskFactors()
        {
            return new EntryModel
            {
                Id = 2,
                Title = "Risk Factors",
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // Some list items below are themselves two strings joined with a line
                        // break, so a single bullet can span two lines. The text before each colon
                        // in an item acts as its label, but it is just part of the string, not a
                        // separate field.
                        Text = "Certain risk factors are linked to the development of osteoporosis and contribute to an individual’s likelihood of developing the disease. " +
                                "\r\nMany people with osteoporosis have several risk factors, but others who develop the disease have no known risk factors. " +
                                "\r\nSome risk factors cannot be changed, but you can change others."
                    },
                    new SectionModel
                    {
                        IsSectionHeader = true,
                        Text = "Risk Factors You Cannot Change:",
                        Supplemental = new BulletPoints<string>
                        {
                            Data = new List<string>
                            {
                                "Sex: Your chances of developing osteoporosis are greater if you are a woman. " +
                                "\r\nWomen have less bone tissue and lose bone faster than men because of the changes that happen with menopause.",
                                "Age: The older you are, the greater your risk of osteoporosis. " +
                                "\r\nYour bones become thinner and weaker as you age.",
                                "Body Size: Small, thin-boned women are at greater risk.",
                                "Ethnicity: White and Asian women are at highest risk. " +
                                "\r\nAfrican American and Hispanic women have a lower but significant risk.",
                                "Family History: Fracture risk may be due, in part, to heredity. " +
                                "\r\nPeople whose parents have a history of fractures also seem to have reduced bone mass and may be at risk for fractures."
                            }
                        }
                    },
                    new SectionModel
                    {
                        IsSectionHeader = true,
                        Text = "Risk Factors You Can Change:",
                        Supplemental = new BulletPoints<string>
                        {
                            Data = new List<string>
                            {
                                "Sex Hormones: Abnormal absence of menstrual periods (amenorrhea), low estrogen level (menopause), and low testosterone level in men can bring on osteoporosis.",
                                "Anorexia Nervosa: Characterized by an irrational fear of weight gain, this eating disorder increases your risk for osteoporosis.",
                                "Calcium and Vitamin D Intake: A lifetime diet low in calcium and vitamin D makes you more prone to bone loss.",
                                "Medication Use: Long-term use of certain medications, such as glucocorticoids and some anticonvulsants can lead to loss of bone density and fractures.",
                                "Lifestyle: An inactive lifestyle or extended bed rest tends to weaken bones.",
                                "Cigarette Smoking: Smoking is bad for bones as well as the heart and lungs.",
                                "Alcohol Intake: Excessive consumption of alcohol increases the risk of bone loss and fractures."
                            }
                        }
                    },
                }
            };
        }

        /// <summary>
        /// Builds entry 3, the longest entry. It mixes plain paragraphs with one header section
        /// whose supplemental content is a two-column table rather than a bullet list.
        /// </summary>
        public EntryModel Prevention()
        {
            // The table is created with Table<string>(13, 2), which allocates a 13 by 2 array. The
            // object initializer then assigns Data a literal array of 13 rows (one column-heading
            // row plus 12 data rows) and 2 columns, so NumberOfRows and NumberOfColumns agree with
            // the array that is kept. Adding or removing a row in the literal without changing the
            // constructor arguments would break that agreement. The table's Title repeats the
            // section's header Text.
            return new EntryModel
            {
                Id = 3,
                Title = "Prevention",
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // Sections come in this order: an intro line, two calcium paragraphs, the
                        // intake table, a line naming where the table's figures come from, then
                        // paragraphs on vitamin D, exercise, smoking, alcohol, medications that
                        // cause bone loss, and side effects. The table's first row holds column
                        // headings as ordinary strings, and the mg/day values are kept as strings
                        // too, not numbers.
                        Text = "To reach optimal peak bone mass and continue building new bone tissue as you age, you should consider several factors."
                    },
                    new SectionModel
                    {
                        Text = "Calcium: An inadequate supply of calcium over a lifetime can contribute to the development of osteoporosis. " +
                                "\r\nMany published studies show that low calcium intake appears to be associated with low bone mass, rapid bone loss, and high fracture rates. " +
                                "\r\nNational nutrition surveys show that many people consume less than half the amount of calcium recommended to build and maintain healthy bones. " +
                                "\r\nFood sources of calcium include low-fat dairy products, such as milk, yogurt, cheese, and ice cream; dark green, leafy vegetables, such as broccoli, collard greens, bok choy, and spinach; sardines and salmon with bones; tofu; almonds; and foods fortified with calcium, such as orange juice, cereals, and breads. " +
                                "\r\nDepending on how much calcium you get each day from food, you may need to take a calcium supplement."
                    },
                    new SectionModel
                    {
                        Text = "Calcium needs change during one’s lifetime. " +
                                "\r\nThe body’s demand for calcium is greater during childhood and adolescence, when the skeleton is growing rapidly, and during pregnancy and breastfeeding. " +
                                "\r\nPostmenopausal women and older men also need to consume more calcium. Also, as you age, your body becomes less efficient at absorbing calcium and other nutrients. " +
                                "\r\nOlder adults also are more likely to have chronic medical problems and to use medications that may impair calcium absorption."
                    },

                    new SectionModel
                    {
                        IsSectionHeader = true,
                        Text = "Recommended Calcium Intakes",
                        Supplemental = new Table<string>(13,2)
                        {
                            Title = "Recommended Calcium Intakes",
                            Data = new string[,]
                            {
                                {"Life-Stage Group", "mg/day"},
                                {"Infants 0 to 6 Months", "200"},
                                {"Infants 6 to 12 Months", "260"},
                                {"1 to 3 Years Old", "700"},
                                {"4 to 8 Years Old", "1000"},
                                {"9 to 13 Years Old", "1300"},
                                {"14 to 18 Years Old", "1300"},
                                {"19 to 30 Years Old", "1000"},
                                {"31 to 50 Years Old", "1000"},
                                {"51 to 70 Years Old Males", "1000"},
                                {"51 to 70 Years Old Females", "1200"},
                                {"14 to 18 Years Old, Pregnant/Lactating", "1300"},
                                {"19 to 50 Years Old, Pregnant/Lactating", "1000"},
                            }
                        }
                    },
                    new SectionModel
                    {
                        Text = "Source: Food and Nutrition Board, Institute of Medicine, National Academy of Sciences, 2010."
                    },
                    new SectionModel
                    {
                        Text = "Vitamin D: Vitamin D plays an important role in calcium absorption and bone health. " +
                                "\r\nFood sources of vitamin D include egg yolks, saltwater fish, and liver. " +
                                "\r\nMany people obtain enough vitamin D naturally; however, studies show that vitamin D production decreases in older adults, in people who are housebound, and for people in general during the winter. " +
                                "\r\nAdults should have vitamin D intakes of 600 IU (International Units) daily up to age 70. " +
                                "\r\nMen and women over age 70 should increase their uptake to 800 IU daily."
                    },
                    new SectionModel
                    {
                        Text = "Exercise: Like muscle, bone is living tissue that responds to exercise by becoming stronger. " +
                                "\r\nWeight-bearing and resistence exercises are the best for your bones. " +
                                "\r\nExamples of weight-bearing exercises include walking, hiking, jogging, climbing stairs, playing tennis, and dancing. Resistance exercises include lifting weights and using weight training machines."
                    },
                    new SectionModel
                    {
                        Text = "Smoking: Smoking is bad for your bones as well as your heart and lungs. " +
                                "\r\nWomen who smoke have lower levels of estrogen compared with nonsmokers, and they often go through menopause earlier. " +
                                "\r\nSmokers also may absorb less calcium from their diets."
                    },
                    new SectionModel
                    {
                        Text = "Alcohol: Regular consumption of 2 to 3 ounces a day of alcohol may be damaging to the skeleton, even in young women and men. " +
                                "\r\nThose who drink heavily are more prone to bone loss and fracture, because of both poor nutrition and increased risk of falling."
                    },
                    new SectionModel
                    {
                        Text = "Medications that cause bone loss: Several medications can contribute to bone loss. " +
                                "\r\nFor example, the long-term use of glucocorticoids (medications prescribed for a wide range of diseases, including arthritis, asthma, Crohn’s disease, lupus, and other diseases of the lungs, kidneys, and liver) can lead to a loss of bone density and fracture. " +
                                "\r\nBone loss also can result from long-term treatment with certain antiseizure drugs, such as phenytoin and barbiturates; gonadotropin-releasing hormone (GnRH) drugs used to treat endometriosis; excessive use of aluminum-containing antacids; certain cancer treatments; and excessive thyroid hormone. " +
                                "\r\nIt is important to discuss the use of these drugs with your doctor and not to stop or change your medication dose on your own."
                    },
                    new SectionModel
                    {
                        Text = "All medicines can have side effects. " +
                                "\r\nSome medicines and side effects are mentioned in this publication. " +
                                "\r\nSome side effects may be more severe than others. " +
                                "\r\nYou should review the package insert that comes with your medicine and ask your health care provider or pharmacist if you have any questions about the possible side effects."
                    },
                }
            };
        }

        /// <summary>
        /// Builds entry 4 from a single plain paragraph section with no supplemental content.
        /// </summary>
        public EntryModel Symptoms()
        {
            return new EntryModel
            {
                Id = 4,
                Title = "Symptoms",
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // Three sentences joined by line breaks form the only section of this
                        // entry.
                        Text = "Osteoporosis is often called a silent disease because bone loss occurs without symptoms. " +
                                "\r\nPeople may not know that they have osteoporosis until their bones become so weak that a sudden strain, bump, or fall causes a hip to fracture or a vertebra to collapse. " +
                                "\r\nCollapsed vertebrae may initially be felt or seen in the form of severe back pain, loss of height, or spinal deformities such as kyphosis (severely stooped posture)."
                    }
                }
            };
        }

        /// <summary>
        /// Builds entry 5 from one section that is not marked as a header yet still carries a
        /// bullet list. Its Text ends with a lead-in colon that the four bullet items complete.
        /// </summary>
        public EntryModel Detection()
        {
            return new EntryModel
            {
                Id = 5,
                Title = "Detection",
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // This section shows that Supplemental does not depend on IsSectionHeader:
                        // a plain paragraph can carry a list just as the header sections elsewhere
                        // do.
                        Text = "Following a comprehensive medical assessment, your doctor may recommend that you have your bone mass measured. " +
                                "\r\nA bone mineral density (BMD) test is an important measure of your bone health. " +
                                "\r\nBMD tests can identify osteoporosis, determine your risk for fractures (broken bones), and measure your response to osteoporosis treatment. " +
                                "\r\nThe most widely recognized BMD test is a central dual-energy x-ray absorptiometry, or central DXA test. " +
                                "\r\nIt is painless – a bit like having an x-ray, but with much less exposure to radiation. " +
                                "\r\nIt can measure bone density at your hip and spine. " +
                                "\r\nBMD tests can:",
                        Supplemental = new BulletPoints<string>
                        {
                            Data = new List<string>
                            {
                                "Detect low bone density before a fracture occurs.",
                                "Confirm a diagnosis of osteoporosis if you already have one or more fractures.",
                                "Predict your chances of fracturing in the future.",
                                "Determine your rate of bone loss, and monitor the effects of treatment if the test is conducted at intervals of a year or more."
                            }
                        }
                    },
                }
            };
        }

        /// <summary>
        /// Builds entry 6 from four plain paragraph sections: the program overview, nutrition,
        /// exercise, and a line-broken list of medication classes written as one
        /// semicolon-separated sentence rather than as a BulletPoints list.
        /// </summary>
        public EntryModel Treatment()
        {
            return new EntryModel
            {
                Id = 6,
                Title = "Treatment",
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // The nutrition paragraph below refers to the Prevention entry by its
                        // title in quotes, not by a link or Id. Renaming that entry's Title would
                        // leave this reference stale.
                        Text = "A comprehensive osteoporosis treatment program includes a focus on proper nutrition, exercise, and safety issues to prevent falls that may result in fractures. " +
                                "\r\nIn addition, your doctor may prescribe a medication to slow or stop bone loss, increase bone density, and reduce fracture risk."
                    },
                    new SectionModel
                    {
                        Text = "Nutrition: The foods we eat contain a variety of vitamins, minerals, and other important nutrients that help keep our bodies healthy. " +
                                "\r\nAll of these nutrients are needed in balanced proportion. " +
                                "\r\nIn particular, calcium and vitamin D are needed for strong bones and for your heart, muscles, and nerves to function properly. " +
                                "\r\n(See “Prevention” section for recommended amounts of calcium.)"
                    },
                    new SectionModel
                    {
                        Text = "Exercise: Exercise is an important component of an osteoporosis prevention and treatment program. " +
                                "\r\nExercise not only improves your bone health, but it increases muscle strength, coordination, and balance, and leads to better overall health. " +
                                "\r\nAlthough exercise is good for someone with osteoporosis, it should not put any sudden or excessive strain on your bones. " +
                                "\r\nAs extra insurance against fractures, your doctor can recommend specific exercises to strengthen and support your back."
                    },
                    new SectionModel
                    {
                        Text = "Therapeutic medications: Several medications are available for the prevention and/or treatment of osteoporosis, including: " +
                                "\r\nbisphosphonates; calcitonin; estrogen (hormone therapy); estrogen agonists/antagonists (also called selective estrogen receptor modulators or SERMs); parathyroid hormone (PTH) analog; parathyroid hormone-related protein (PTHrp) analog; RANK ligand (RANKL) inhibitor; and tissue-selective estrogen complex (TSEC)."
                    },
                }
            };
        }

        /// <summary>
        /// Builds entry 7: an introductory paragraph, then two header sections for outdoor and
        /// indoor tips, with bullet lists of four and fourteen items.
        /// </summary>
        public EntryModel FallPrevention()
        {
            return new EntryModel
            {
                Id = 7,
                Title = "Fall Prevention",
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // The last sentence of this paragraph introduces the lists that follow.
                        // Moving the header sections ahead of it would break the reading order.
                        Text = "Preventing falls is a special concern for men and women with osteoporosis. " +
                                "\r\nFalls can increase the likelihood of fracturing a bone in the hip, wrist, spine, or other part of the skeleton. " +
                                "\r\nIn addition to the environmental factors listed below, falls can also be caused by impaired vision or balance, chronic diseases that affect mental or physical functioning, and certain medications, such as sedatives and antidepressants. " +
                                "\r\nIt is important that individuals with osteoporosis be aware of any physical changes that affect their balance or gait, and that they discuss these changes with their health care provider. Here are some tips to help eliminate the environmental factors that lead to falls."
                    },
                    new SectionModel
                    {
                        IsSectionHeader = true,
                        Text = "Outdoors",
                        Supplemental = new BulletPoints<string>
                        {
                            Data = new List<string>
                            {
                                "Use a cane or walker for added stability.",
                                "Wear rubber-soled shoes for traction.",
                                "Walk on grass when sidewalks are slippery.",
                                "In winter, carry salt or kitty litter to sprinkle on slippery sidewalks."
                            }
                        }
                    },
                    new SectionModel
                    {
                        IsSectionHeader = true,
                        Text = "Indoors",
                        Supplemental = new BulletPoints<string>
                        {
                            Data = new List<string>
                            {
                                "Keep rooms free of clutter, especially on floors.",
                                "Keep floor surfaces smooth but not slippery.",
                                "Wear supportive, low-heeled shoes even at home.",
                                "Avoid walking in socks, stockings, or slippers.",
                                "Be sure carpets and area rugs have skid-proof backing or are tacked to the floor.",
                                "Be sure stairwells are well lit and that stairs have handrails on both sides.",
                                "Install grab bars on bathroom walls near the tub, shower, and toilet.",
                                "Use a rubber bath mat in the shower or tub.",
                                "Keep a flashlight with fresh batteries beside your bed.",
                                "If using a step stool for hard-to-reach areas, use a sturdy one with a handrail and wide steps.",
                                "Add ceiling fixtures to rooms lit by lamps.",
                                "Consider purchasing a cordless phone so that you don't have to rush to answer the phone when it rings, or so that you can call for help if you do fall.",
                                "Be careful on highly polished floors that become slick and dangerous when wet.",
                                "Use plastic or carpet runners when possible."
                            }
                        }
                    },
                }
            };
        }

        /// <summary>
        /// Builds entry 8, the last entry, from seven plain-text sections with no header flags or
        /// supplemental content. Most of them hold a single line of contact or reference details.
        /// </summary>
        public EntryModel MoreInformation()
        {
            return new EntryModel
            {
                Id = 8,
                Title = "More Information",
                SectionModels = new List<SectionModel>
                {
                    new SectionModel
                    {
                        // Contact details are stored as ordinary Text strings. SectionModel has no
                        // separate field for a phone number or web address, so they carry no
                        // markup of their own.
                        Text = "This publication contains information about medications used to treat the health condition discussed here. " +
                                "\r\nWhen this publication was developed, we included the most up-to-date (accurate) information available. " +
                                "\r\nOccasionally, new information on medication is released."
                    },
                    new SectionModel
                    {
                        Text = "For updates and for any questions about any medications you are taking, please contact"
                    },
                    new SectionModel
                    {
                        Text = "U.S. Food and Drug Administration"
                    },
                    new SectionModel
                    {
                        Text = "Toll Free: 888-INFO-FDA (888-463-6332)"
                    },
                    new SectionModel
                    {
                        Text = "Website: https://www.fda.gov"
                    },
                    new SectionModel
                    {
                        Text = "For additional information on specific medications, visit Drugs@FDA at https://www.accessdata.fda.gov/scripts/cder/daf. " +
                                "\r\nDrugs@FDA is a searchable catalog of FDA-approved drug products."
                    },
                    new SectionModel
                    {
                        Text = "NIH Pub. No. 18-AR-8004"
                    },
                }
            };
        }
    }
}
