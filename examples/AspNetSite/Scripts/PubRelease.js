// PF_PubRelease: runs after the page's form.
